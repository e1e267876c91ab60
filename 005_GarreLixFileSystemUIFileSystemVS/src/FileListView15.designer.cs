#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Linq;
	using System.Linq;
	using System.Windows;
	
	
	public partial class FileListView15 : DependencyObject, IPagedDocument {
		
		public partial class NameFilter<ItemType> : FileListView15.QueryBase<ItemType> where ItemType : IFileEntry {
			// Its own order, first in a page's continuation: its FileName, the root's FileID (__390303800).
			protected override string[] SortFields { get { return new[] { "FileID" }; } }
			
			public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool FilterResult) {
				FilterResult = true;
				IEnumerable<ItemType> target;
				if ((QueryContext.IsAscending == true)) {
					if ((Source is IQueryable<ItemType>)) {
						target = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).FileName);
					}
					else {
						target = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).FileName);
					}
				}
				else {
					if ((Source is IQueryable<ItemType>)) {
						target = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).FileName);
					}
					else {
						target = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).FileName);
					}
				}
				if ((QueryContext.My != null)) {
					QueryContext.My.Filter.Apply(ref target, out FilterResult);
					if ((FilterResult == false)) {
						return null;
					}
				}
				if (((FilterNames != null) 
							&& (FilterNames.Length > 0))) {
					FileNode[] mbs = QueryContext.MemberBindings;
					var selectedMbs = mbs.Where(d => (FilterNames.Contains(d.Name) == true));
					FileNode[] existingMbs = QueryContext.ExistingMemberBindings;
					foreach (FileNode mb in selectedMbs) {
						if (((mb.IsRootDebugMember == true) 
									|| (((mb.BaseMemberBinding != null) 
									&& (mb.BaseMemberBinding.IsRootDebugMember == true)) == true))) {
							continue;
						}
						bool found = false;
						foreach (FileNode emb in existingMbs) {
							if ((emb.Name == mb.Name)) {
								found = true;
								break;
							}
						}
						if ((found == false)) {
							AppendResult appendResult;
							mb.Filter.Append(ref target, QueryContext.IsAscending, out appendResult, out FilterResult);
							if ((FilterResult == false)) { return null; }
						}
					}
				}
				System.Linq.Expressions.Expression<Func<ItemType, bool>> member_Expression = null;
				Func<ItemType, bool> _member_Expression = null;
				Func<ItemType, bool> inlineLambda = null;
				System.Linq.Expressions.ParameterExpression inlineParameterAux;
				if ((FilterExpression != null)) {
					inlineParameterAux = FilterExpression.Parameters[0];
				}
				else {
					if ((CachedParameter == null)) {
						CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					inlineParameterAux = CachedParameter;
				}
				this.BuildPredicate(entry, FilterNames, inlineParameterAux, out member_Expression, out _member_Expression, out FilterResult);
				if ((FilterResult == false)) {
					return null;
				}
				if ((FilterExpression != null)) {
					if ((member_Expression != null)) {
						System.Linq.Expressions.Expression inlineBody = System.Linq.Expressions.Expression.AndAlso(member_Expression.Body, FilterExpression.Body);
						System.Linq.Expressions.ParameterExpression[] inlineParameters = new System.Linq.Expressions.ParameterExpression[] { inlineParameterAux };
						member_Expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(inlineBody, inlineParameters);
						Func<ItemType, bool> inlineBody1 = d => (_member_Expression(d) && FilterLambda(d));
							inlineLambda = inlineBody1;
					}
					else {
						member_Expression = FilterExpression;
						_member_Expression = FilterLambda;
					}
				}
				if ((member_Expression != null)) {
					if ((target is  IQueryable<ItemType>)) {
						target = target.AsQueryable().Where(member_Expression);
					}
					else {
						target = target.Where(((Func<ItemType, bool>)(inlineLambda != null ? inlineLambda : _member_Expression)));
					}
				}
				return target;
			}
		}
		
		public class FlagFilter<T> : FileListView15.QueryBase<T> where T : IFileEntry {
			
			protected string[] FilterNames;
			
			public FlagFilter(string[] filterNames) {
				FilterNames = filterNames;
			}
			
			public override IQueryCopy Clone() {
				return new FlagFilter<T>(FilterNames) { ParameterExpr = ParameterExpr };
			}
			
			public override IEnumerable<T> BuildQuery(IFileEntry entry, out bool FilterResult) {
				FilterResult = true;
				IEnumerable<T> target;
				if ((QueryContext.IsAscending == true)) {
					if ((Source is IQueryable<T>)) {
						target = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).Flag);
					}
					else {
						target = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).Flag);
					}
				}
				else {
					if ((Source is IQueryable<T>)) {
						target = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).Flag);
					}
					else {
						target = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).Flag);
					}
				}
				if ((QueryContext.My != null)) {
					QueryContext.My.Filter.Apply(ref target, out FilterResult);
					if ((FilterResult == false)) {
						return null;
					}
				}
				if (((FilterNames != null) 
							&& (FilterNames.Length > 0))) {
					FileNode[] mbs = QueryContext.MemberBindings;
					var selectedMbs = mbs.Where(d => (FilterNames.Contains(d.Name) == true));
					FileNode[] existingMbs = QueryContext.ExistingMemberBindings;
					foreach (FileNode mb in selectedMbs) {
						if (((mb.IsRootDebugMember == true) 
									|| (((mb.BaseMemberBinding != null) 
									&& (mb.BaseMemberBinding.IsRootDebugMember == true)) == true))) {
							continue;
						}
						bool found = false;
						foreach (FileNode emb in existingMbs) {
							if ((emb.Name == mb.Name)) {
								found = true;
								break;
							}
						}
						if ((found == false)) {
							AppendResult appendResult;
							mb.Filter.Append(ref target, QueryContext.IsAscending, out appendResult, out FilterResult);
							if ((FilterResult == false)) { return null; }
						}
					}
				}
				System.Linq.Expressions.Expression<Func<T, bool>> member_Expression = null;
				Func<T, bool> _member_Expression = null;
				Func<T, bool> inlineLambda = null;
				System.Linq.Expressions.ParameterExpression inlineParameterAux;
				if ((FilterExpression != null)) {
					inlineParameterAux = FilterExpression.Parameters[0];
				}
				else {
					if ((CachedParameter == null)) {
						CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(T), "d");
					}
					inlineParameterAux = CachedParameter;
				}
				this.BuildPredicate(entry, FilterNames, inlineParameterAux, out member_Expression, out _member_Expression, out FilterResult);
				if ((FilterResult == false)) {
					return null;
				}
				if ((FilterExpression != null)) {
					if ((member_Expression != null)) {
						System.Linq.Expressions.Expression inlineBody = System.Linq.Expressions.Expression.AndAlso(member_Expression.Body, FilterExpression.Body);
						System.Linq.Expressions.ParameterExpression[] inlineParameters = new System.Linq.Expressions.ParameterExpression[] { inlineParameterAux };
						member_Expression = System.Linq.Expressions.Expression.Lambda<Func<T, bool>>(inlineBody, inlineParameters);
						Func<T, bool> inlineBody1 = d => (_member_Expression(d) && FilterLambda(d));
							inlineLambda = inlineBody1;
					}
					else {
						member_Expression = FilterExpression;
						_member_Expression = FilterLambda;
					}
				}
				if ((member_Expression != null)) {
					if ((target is  IQueryable<T>)) {
						target = target.AsQueryable().Where(member_Expression);
					}
					else {
						target = target.Where(((Func<T, bool>)(inlineLambda != null ? inlineLambda : _member_Expression)));
					}
				}
				return target;
			}
		}
		
		public class StateFilter<T> : FileListView15.QueryBase<T> where T : IFileEntry {
			
			protected string[] FilterNames;
			
			public StateFilter(string[] filterNames) {
				FilterNames = filterNames;
			}
			
			public override IQueryCopy Clone() {
				return new StateFilter<T>(FilterNames) { ParameterExpr = ParameterExpr };
			}
			
			public override IEnumerable<T> BuildQuery(IFileEntry entry, out bool FilterResult) {
				FilterResult = true;
				IEnumerable<T> target;
				if ((QueryContext.IsAscending == true)) {
					if ((Source is IQueryable<T>)) {
						target = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).State);
					}
					else {
						target = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).State);
					}
				}
				else {
					if ((Source is IQueryable<T>)) {
						target = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).State);
					}
					else {
						target = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).State);
					}
				}
				if ((QueryContext.My != null)) {
					QueryContext.My.Filter.Apply(ref target, out FilterResult);
					if ((FilterResult == false)) {
						return null;
					}
				}
				if (((FilterNames != null) 
							&& (FilterNames.Length > 0))) {
					FileNode[] mbs = QueryContext.MemberBindings;
					var selectedMbs = mbs.Where(d => (FilterNames.Contains(d.Name) == true));
					FileNode[] existingMbs = QueryContext.ExistingMemberBindings;
					foreach (FileNode mb in selectedMbs) {
						if (((mb.IsRootDebugMember == true) 
									|| (((mb.BaseMemberBinding != null) 
									&& (mb.BaseMemberBinding.IsRootDebugMember == true)) == true))) {
							continue;
						}
						bool found = false;
						foreach (FileNode emb in existingMbs) {
							if ((emb.Name == mb.Name)) {
								found = true;
								break;
							}
						}
						if ((found == false)) {
							AppendResult appendResult;
							mb.Filter.Append(ref target, QueryContext.IsAscending, out appendResult, out FilterResult);
							if ((FilterResult == false)) { return null; }
						}
					}
				}
				System.Linq.Expressions.Expression<Func<T, bool>> member_Expression = null;
				Func<T, bool> _member_Expression = null;
				Func<T, bool> inlineLambda = null;
				System.Linq.Expressions.ParameterExpression inlineParameterAux;
				if ((FilterExpression != null)) {
					inlineParameterAux = FilterExpression.Parameters[0];
				}
				else {
					if ((CachedParameter == null)) {
						CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(T), "d");
					}
					inlineParameterAux = CachedParameter;
				}
				this.BuildPredicate(entry, FilterNames, inlineParameterAux, out member_Expression, out _member_Expression, out FilterResult);
				if ((FilterResult == false)) {
					return null;
				}
				if ((FilterExpression != null)) {
					if ((member_Expression != null)) {
						System.Linq.Expressions.Expression inlineBody = System.Linq.Expressions.Expression.AndAlso(member_Expression.Body, FilterExpression.Body);
						System.Linq.Expressions.ParameterExpression[] inlineParameters = new System.Linq.Expressions.ParameterExpression[] { inlineParameterAux };
						member_Expression = System.Linq.Expressions.Expression.Lambda<Func<T, bool>>(inlineBody, inlineParameters);
						Func<T, bool> inlineBody1 = d => (_member_Expression(d) && FilterLambda(d));
							inlineLambda = inlineBody1;
					}
					else {
						member_Expression = FilterExpression;
						_member_Expression = FilterLambda;
					}
				}
				if ((member_Expression != null)) {
					if ((target is  IQueryable<T>)) {
						target = target.AsQueryable().Where(member_Expression);
					}
					else {
						target = target.Where(((Func<T, bool>)(inlineLambda != null ? inlineLambda : _member_Expression)));
					}
				}
				return target;
			}
		}
		
		public partial class NameSortQuery<ItemType> : FileListView15.QueryBase<ItemType> where ItemType : IFileEntry {
			
			protected string[] FilterNames;
			
			public NameSortQuery(string[] filterNames) {
				FilterNames = filterNames;
			}
			
			public override IQueryCopy Clone() {
				return new NameSortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
#pragma warning restore 1591
