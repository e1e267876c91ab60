namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System;
	using System.Windows;

	public partial class FileFilterCatalog : System.Windows.DependencyObject, IPagedDocument
	{
		
		public partial class DirectoryFlagFilter<ItemType> : AppendResult
		{
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult Next, out bool Continue)
			{
				Append(ref Enum, default(bool?), out Next, out Continue);
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? IsAscending, out AppendResult Next, out bool Continue)
			{
				Continue = true;
				Next = this;
				bool IsAsc = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;
    			System.Linq.Expressions.Expression<System.Func<TElement, bool?>> Exp;
	            ParameterExpression d;
	            if (SortContext.CachedParameter == null)
	                d = Expression.Parameter(typeof(ItemType), "d");
	            else
	                d = SortContext.CachedParameter;
	            if (SortContext.CachedMemberSource == null)
	                Exp = Expression.Lambda(Expression.PropertyOrField(d, "__1539410377"), d) as System.Linq.Expressions.Expression<System.Func<TElement, bool?>>;
	            else
	                Exp = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1539410377"), d) as System.Linq.Expressions.Expression<System.Func<TElement, bool?>>;
	            Func<TElement, System.Nullable<bool>> Lmbd = Exp.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
		    		if (IsAsc)
		    			Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Exp);
		    		else
		    			Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Exp);
				}
		    	else if (Enum is System.Linq.IQueryable<TElement>)
		    	{
			    	if (IsAsc)
			    		Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Exp);
			    	else
			    		Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Exp);
		    	}
		    	else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
		    	{
		    		if (IsAsc)
		    			Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(Lmbd);
		    		else
		    			Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(Lmbd);
		    	}
		    	else
		    	{
		    	    if (IsAsc)
		    		    Enum = Enum.OrderBy(Lmbd);
		    	    else
		    		    Enum = Enum.OrderByDescending(Lmbd);
		    	}    	    
		    }
			
			public override void Append<TElement>(ParameterExpression ParameterExpr, Expression sender, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? IsAscending, out AppendResult Next, out bool Continue)
			{
				Continue = true;
				Next = this;
				bool IsAsc = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;
				SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
    			System.Linq.Expressions.Expression<System.Func<TElement, bool?>> Exp = Expression.Lambda((Expression.PropertyOrField(sender, "__1539410377")), ParameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, bool?>>;
    			Func<TElement, bool?> Lmbd = Exp.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
		    		if (IsAsc)
		    			Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Exp);
		    		else
		    			Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Exp);
				}
		    	else if (Enum is System.Linq.IQueryable<TElement>)
		    	{
			    	if (IsAsc)
			    		Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Exp);
			    	else
			    		Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Exp);
		    	}
		    	else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
		    	{
		    		if (IsAsc)
		    			Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(Lmbd);
		    		else
		    			Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(Lmbd);
		    	}
		    	else
		    	{
		    	    if (IsAsc)
		    		    Enum = Enum.OrderBy(Lmbd);
		    	    else
		    		    Enum = Enum.OrderByDescending(Lmbd);
		    	}    	    
		    }
			
			protected override void BuildColumns()
			{
				global::System.Collections.Generic.List<AppendResult> ___Sortings = new global::System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileFilterCatalog.DefaultRowRule<ItemType>(false, false, false, false),new FileFilterCatalog.DisplayNameColumn<ItemType>(false, false, false, false),new FileFilterCatalog.BackupRootColumn<ItemType>(true, true, true, false),new FileFilterCatalog.BytesUnderColumn<ItemType>(true, true, false, false),new FileFilterCatalog.FolderIdFilterRule<ItemType>(true, true, false, false),new FileFilterCatalog.FolderExistsColumn<ItemType>(false, false, true, false),new FileFilterCatalog.CreateTimeColumn<ItemType>(true, true, false, false),new FileFilterCatalog.FolderIdLinkRule<ItemType>(false, false, false, false),new FileFilterCatalog.FolderIdMarkRule<ItemType>(true, true, true, false),new FileFilterCatalog.FolderIdStatusRule<ItemType>(true, true, false, false),new FileFilterCatalog.FolderIdPinRule<ItemType>(true, true, false, false),new FileFilterCatalog.CompositeSortColumn<ItemType>(true, true, false, false),new FileFilterCatalog.FolderIdHideRule<ItemType>(true, true, false, false)});
				if (FileSystemSyncView.IsEnabled) ___Sortings.AddRange(new AppendResult[] { new FileFilterCatalog.ChildListRule<ItemType>(true, false, false), new FileFilterCatalog.ChildTreeRule<ItemType>(true, false, false) });			
				if (!DisableDefaultSort)
				{
				    foreach (AppendResult s in ___Sortings) 
				        s.DisableDefaultSort = false;
				    if (ColumnSource != null)
				        foreach (AppendResult s in ColumnSource.Columns)
				            if (s is GroupMarker) 
				            {
				                ___Sortings.Add(s);
				                break;
				            }
				}					
				Items = ___Sortings.ToArray();
			}
		}
		
		public class EncryptedColumnNode<ItemType> : AppendResult
		{
			public EncryptedColumnNode()
			{
			}

			public EncryptedColumnNode(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public EncryptedColumnNode(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateInstance() { return new FileFilterCatalog.EncryptedColumnNode<ItemType>(); }

			public override string Name { get { return "IsEncrypted"; } }

			public override string Property { get { return "__1455719150"; } } 

			public override AppendResult Next { get { return null; } set { } }

			public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool Continue)
			{
				AppendResult Next;
				Append(ref Enum, out Next, out Continue);
				if (Next.NextInChain != null && Continue)
					Next.NextInChain.ApplyChain<TElement>(ref Enum, out Continue);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult Next, out bool Continue)
			{
				Append(ref Enum, default(bool?), out Next, out Continue);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? IsAscending, out AppendResult Next, out bool Continue)
			{
				Continue = true;
				Next = this;
				bool IsAsc = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;
			    
    		    System.Linq.Expressions.Expression<System.Func<TElement, bool?>> Exp;
                ParameterExpression d;
                if (SortContext.CachedParameter == null)
                    d = Expression.Parameter(typeof(ItemType), "d");
                else
                    d = SortContext.CachedParameter;
                if (SortContext.CachedMemberSource == null)
                    Exp = Expression.Lambda(Expression.PropertyOrField(d, "__1455719150"), d) as System.Linq.Expressions.Expression<System.Func<TElement, bool?>>;
                else
                    Exp = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1455719150"), d) as System.Linq.Expressions.Expression<System.Func<TElement, bool?>>;
                
    		    Func<TElement, bool?> Lmbd = Exp.Compile();
    		    
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
		    		if (IsAsc)
		    			Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Exp);
		    		else
		    			Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Exp);
				}
		    	else if (Enum is System.Linq.IQueryable<TElement>)
		    	{
			    	if (IsAsc)
			    		Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Exp);
			    	else
			    		Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Exp);
		    	}
		    	else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
		    	{
		    		if (IsAsc)
		    			Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(Lmbd);
		    		else
		    			Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(Lmbd);
		    	}
		    	else
		    	{
		    	    if (IsAsc)
		    		    Enum = Enum.OrderBy(Lmbd);
		    	    else
		    		    Enum = Enum.OrderByDescending(Lmbd);
		    	}    	    
	        }
	        
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression sender, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? IsAscending, out AppendResult Next, out bool Continue)
			{
				Continue = true;
				Next = this;
				bool IsAsc = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;
				SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
			
    		    System.Linq.Expressions.Expression<System.Func<TElement, bool?>> Exp = Expression.Lambda((Expression.PropertyOrField(sender, "__1455719150")), ParameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, bool?>>;
    		    Func<TElement, bool?> Lmbd = Exp.Compile();
				
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
		    		if (IsAsc)
		    			Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Exp);
		    		else
		    			Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Exp);
				}
		    	else if (Enum is System.Linq.IQueryable<TElement>)
		    	{
			    	if (IsAsc)
			    		Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Exp);
			    	else
			    		Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Exp);
		    	}
		    	else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
		    	{
		    		if (IsAsc)
		    			Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(Lmbd);
		    		else
		    			Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(Lmbd);
		    	}
		    	else
		    	{
		    	    if (IsAsc)
		    		    Enum = Enum.OrderBy(Lmbd);
		    	    else
		    		    Enum = Enum.OrderByDescending(Lmbd);
		    	}    	    
	        }

			protected override void BuildColumns()
			{
				global::System.Collections.Generic.List<AppendResult> ___Sortings = new global::System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileFilterCatalog.DefaultRowRule<ItemType>(false, false, false, false),new FileFilterCatalog.DisplayNameColumn<ItemType>(false, false, false, false),new FileFilterCatalog.BackupRootColumn<ItemType>(true, true, true, false),new FileFilterCatalog.BytesUnderColumn<ItemType>(true, true, false, false),new FileFilterCatalog.FolderIdFilterRule<ItemType>(true, true, false, false),new FileFilterCatalog.FolderExistsColumn<ItemType>(false, false, true, false),new FileFilterCatalog.CreateTimeColumn<ItemType>(true, true, false, false),new FileFilterCatalog.FolderIdLinkRule<ItemType>(false, false, false, false),new FileFilterCatalog.FolderIdMarkRule<ItemType>(true, true, true, false),new FileFilterCatalog.FolderIdStatusRule<ItemType>(true, true, false, false),new FileFilterCatalog.FolderIdPinRule<ItemType>(true, true, false, false),new FileFilterCatalog.CompositeSortColumn<ItemType>(true, true, false, false),new FileFilterCatalog.FolderIdHideRule<ItemType>(true, true, false, false)});
				if (FileSystemSyncView.IsEnabled) ___Sortings.AddRange(new AppendResult[] { new FileFilterCatalog.ChildListRule<ItemType>(true, false, false), new FileFilterCatalog.ChildTreeRule<ItemType>(true, false, false) });			
				if (!DisableDefaultSort)
				{
				    foreach (AppendResult s in ___Sortings) 
				        s.DisableDefaultSort = false;
				    if (ColumnSource != null)
				        foreach (AppendResult s in ColumnSource.Columns)
				            if (s is GroupMarker) 
				            {
				                ___Sortings.Add(s);
				                break;
				            }
				}					
				Items = ___Sortings.ToArray();
			}
		}
		
		public class HiddenColumnNode<ItemType> : AppendResult
		{
			public HiddenColumnNode()
			{
			}

			public HiddenColumnNode(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public HiddenColumnNode(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateInstance() { return new FileFilterCatalog.HiddenColumnNode<ItemType>(); }

			public override string Name { get { return "IsHidden"; } }

			public override string Property { get { return "_226531243"; } }

			public override AppendResult Next { get { return null; } set { } }

			public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool Continue)
			{
				AppendResult Next;
				Append(ref Enum, out Next, out Continue);
				if (Next.NextInChain != null && Continue)
					Next.NextInChain.ApplyChain<TElement>(ref Enum, out Continue);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult Next, out bool Continue)
			{
				Append(ref Enum, default(bool?), out Next, out Continue);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? IsAscending, out AppendResult Next, out bool Continue)
			{
				Continue = true;
				Next = this;
				bool IsAsc = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;
			    
    		    System.Linq.Expressions.Expression<System.Func<TElement, bool?>> Exp;
                ParameterExpression d;
                if (SortContext.CachedParameter == null)
                    d = Expression.Parameter(typeof(ItemType), "d");
                else
                    d = SortContext.CachedParameter;
                if (SortContext.CachedMemberSource == null)
                    Exp = Expression.Lambda(Expression.PropertyOrField(d, "_226531243"), d) as System.Linq.Expressions.Expression<System.Func<TElement, bool?>>;
                else
                    Exp = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_226531243"), d) as System.Linq.Expressions.Expression<System.Func<TElement, bool?>>;
                
    		    Func<TElement, bool?> Lmbd = Exp.Compile();
    		    
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
		    		if (IsAsc)
		    			Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Exp);
		    		else
		    			Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Exp);
				}
		    	else if (Enum is System.Linq.IQueryable<TElement>)
		    	{
			    	if (IsAsc)
			    		Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Exp);
			    	else
			    		Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Exp);
		    	}
		    	else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
		    	{
		    		if (IsAsc)
		    			Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(Lmbd);
		    		else
		    			Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(Lmbd);
		    	}
		    	else
		    	{
		    	    if (IsAsc)
		    		    Enum = Enum.OrderBy(Lmbd);
		    	    else
		    		    Enum = Enum.OrderByDescending(Lmbd);
		    	}    	    
	        }
	        
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression sender, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? IsAscending, out AppendResult Next, out bool Continue)
			{
				Continue = true;
				Next = this;
				bool IsAsc = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;
				SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
			
    		    System.Linq.Expressions.Expression<System.Func<TElement, bool?>> Exp = Expression.Lambda((Expression.PropertyOrField(sender, "_226531243")), ParameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, bool?>>;
    		    Func<TElement, bool?> Lmbd = Exp.Compile();
				
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
		    		if (IsAsc)
		    			Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Exp);
		    		else
		    			Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Exp);
				}
		    	else if (Enum is System.Linq.IQueryable<TElement>)
		    	{
			    	if (IsAsc)
			    		Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Exp);
			    	else
			    		Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Exp);
		    	}
		    	else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
		    	{
		    		if (IsAsc)
		    			Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(Lmbd);
		    		else
		    			Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(Lmbd);
		    	}
		    	else
		    	{
		    	    if (IsAsc)
		    		    Enum = Enum.OrderBy(Lmbd);
		    	    else
		    		    Enum = Enum.OrderByDescending(Lmbd);
		    	}    	    
	        }

			protected override void BuildColumns()
			{
				global::System.Collections.Generic.List<AppendResult> ___Sortings = new global::System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileFilterCatalog.DefaultRowRule<ItemType>(false, false, false, false),new FileFilterCatalog.DisplayNameColumn<ItemType>(false, false, false, false),new FileFilterCatalog.BackupRootColumn<ItemType>(true, true, true, false),new FileFilterCatalog.BytesUnderColumn<ItemType>(true, true, false, false),new FileFilterCatalog.FolderIdFilterRule<ItemType>(true, true, false, false),new FileFilterCatalog.FolderExistsColumn<ItemType>(false, false, true, false),new FileFilterCatalog.CreateTimeColumn<ItemType>(true, true, false, false),new FileFilterCatalog.FolderIdLinkRule<ItemType>(false, false, false, false),new FileFilterCatalog.FolderIdMarkRule<ItemType>(true, true, true, false),new FileFilterCatalog.FolderIdStatusRule<ItemType>(true, true, false, false),new FileFilterCatalog.FolderIdPinRule<ItemType>(true, true, false, false),new FileFilterCatalog.CompositeSortColumn<ItemType>(true, true, false, false),new FileFilterCatalog.FolderIdHideRule<ItemType>(true, true, false, false)});
				if (FileSystemSyncView.IsEnabled) ___Sortings.AddRange(new AppendResult[] { new FileFilterCatalog.ChildListRule<ItemType>(true, false, false), new FileFilterCatalog.ChildTreeRule<ItemType>(true, false, false) });			
				if (!DisableDefaultSort)
				{
				    foreach (AppendResult s in ___Sortings) 
				        s.DisableDefaultSort = false;
				    if (ColumnSource != null)
				        foreach (AppendResult s in ColumnSource.Columns)
				            if (s is GroupMarker) 
				            {
				                ___Sortings.Add(s);
				                break;
				            }
				}					
				Items = ___Sortings.ToArray();
			}
		}
		
		public partial class DefaultSortSet<ItemType> : AppendResult
		{
			public DefaultSortSet()
			{
			}

			public DefaultSortSet(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public DefaultSortSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateInstance() { return new FileFilterCatalog.DefaultSortSet<ItemType>(); }

			public override string Name { get { return "IsNormal"; } }

			public override string Property { get { return "__1947635438"; } }

			public override AppendResult Next { get { return null; } set { } }

			public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool Continue)
			{
				AppendResult Next;
				Append(ref Enum, out Next, out Continue);
				if (Next.NextInChain != null && Continue)
					Next.NextInChain.ApplyChain<TElement>(ref Enum, out Continue);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult Next, out bool Continue)
			{
				Append(ref Enum, default(bool?), out Next, out Continue);
			}
		}
	}
}
