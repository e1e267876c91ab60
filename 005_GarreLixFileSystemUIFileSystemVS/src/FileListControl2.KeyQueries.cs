/*
 * Builds the item sequences for a paged file list. The three BuildQuery methods run one pipeline.
 * First they sort the source by a string key, in the direction set by QueryContext.SortAscending.
 * Then they narrow it by the current node's filter, and append filters for named fields that are
 * not public and have no matching access grant. Last, they AND the base-class filter with
 * FilterExpression and apply the result. An IQueryable source gets expression trees that its
 * provider can translate, while any other source gets delegates run in memory. Any step that
 * reports failure makes BuildQuery return null with succeeded false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using System.Data;
using System.Data.Linq;

#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl2 : DependencyObject, IPagedDocument
	{
		public partial class PrimaryKeyQuery<ItemType> : FileListControl2.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			
		/// <summary>
		/// Returns a composed sequence, and its OrderBy and Where steps are deferred until the
		/// caller enumerates it. succeeded starts true and is overwritten by each step that can
		/// fail.
		/// </summary>
		public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
		{
			IEnumerable<ItemType> result;
			
			succeeded = true;
			
IEnumerable<ItemType> Source;
			// Sorting happens before any Where step, and Where keeps the incoming order, so the
			// returned items stay in key order.
			if (QueryContext.SortAscending) {
				// An IQueryable source gets its key as an expression tree so the provider can
				// translate it, while other sources take the lambda in the else branch.
				if (this.Source is IQueryable<ItemType>)  {
					IQueryable<ItemType> q = ((IQueryable<ItemType>)this.Source);
					
	{
		// This parameter belongs only to the key lambda and is separate from the filter parameter
		// chosen further down.
		ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");

		// Builds d => (d as FileRecord23).__28005136 from the reflected parameterless getter on
		// FileRecord26, searched with public and non-public instance flags.
		Expression right = Expression.Property(Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26).GetMethod("get___28005136", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] {  }, null));

		// Queryable.OrderBy returns an IOrderedQueryable, so the later IQueryable check still
		// holds and the filters stay translatable.
		Source = ((IQueryable<ItemType>)Queryable.OrderBy<ItemType, string>(q, Expression.Lambda<Func<ItemType, string>>(right, param)));
	}
				} else Source = this.Source.OrderBy<ItemType, string>((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)).__28005136);
			} else {
				// Mirrors the ascending branch with OrderByDescending over the same key.
				if (this.Source is IQueryable<ItemType>) {
					IQueryable<ItemType> q = ((IQueryable<ItemType>)this.Source);
					
	{
		ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");

		Expression right = Expression.Property(Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26).GetMethod("get___28005136", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] {  }, null));

		Source = ((IQueryable<ItemType>)Queryable.OrderByDescending<ItemType, string>(q, Expression.Lambda<Func<ItemType, string>>(right, param)));
	}
				} else Source = this.Source.OrderByDescending<ItemType, string>((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)).__28005136);
			}
		;
			
	// The node filter is optional, so with no current node the sorted source passes on unchanged;
	// a failed ApplyTo ends the build with null.
	if (QueryContext.CurrentNode != null)
	{
		QueryContext.CurrentNode.Filter.ApplyTo<ItemType>(ref Source, out succeeded);
		if (!succeeded) return null;
	}

			// A null or empty nameFilters array skips all per-field appends.
			if (nameFilters != null && nameFilters.Length > 0)
			{
				// Iterates QueryContext.Fields and keeps those whose Name appears in nameFilters,
				// so a name listed twice still yields each matching field once.
				var ftp = QueryContext.Fields.Where(d => nameFilters.Contains(d.Name));
				var access = QueryContext.AccessGrants;
				foreach (var field in ftp)
				{
					// A field is skipped if it is public or its access object is public.
					if (field.IsPublic || (field.AccessObject != null && field.AccessObject.IsPublic))
					{
						//public and accessObject = true, it applies and we can't override
						continue;
					}
					bool skip = false;
					// Linear scan over the grants, stopping at the first name match, so the cost
					// grows with fields times grants.
					foreach (var access_item in access)
					{
						if (access_item.Name == field.Name)
						{
							//there was specfic grant (including deny), it applies and we can't add/or
							skip = true;
							break;
						}
					}
					if (!skip)
					{
						AppendResult undo;
						// Source is passed by ref, so Append may replace the sequence; it also
						// receives the sort direction.
						field.Filter.Append<ItemType>(ref Source, QueryContext.SortAscending, out undo, out succeeded);
						if (!succeeded) return null;
					}
				}
			}
			
		
			Expression<Func<ItemType, bool>> ex = null;
			Func<ItemType, bool> f1 = null;
				
				
			// Reusing FilterExpression's own parameter lets its body be ANDed below with the base
			// filter, since both then refer to the same ParameterExpression. Otherwise
			// defaultParameter is created once and reused on later calls.
			ParameterExpression p;
			if (this.FilterExpression != null) p = this.FilterExpression.Parameters[0];
			else p = defaultParameter ?? (defaultParameter = Expression.Parameter(typeof(ItemType), "d"));
			
			// Builds the base predicate twice over the same parameter: as an expression in ex and
			// as a delegate in f1. ex may come back null when there is nothing to filter.
			base.BuildFilter(entry, nameFilters, p, out ex, out f1, out succeeded);
			if (!succeeded) return null;
				
			if (this.FilterExpression != null)
			{
				if (ex != null)
				{
					// For example, a base filter d => A(d) and a FilterExpression d => B(d)
					// combine into d => A(d) && B(d), which works only because both bodies use p.
					var newBody = Expression.AndAlso(ex.Body, this.FilterExpression.Body);
					ex = Expression.Lambda<Func<ItemType, bool>>(newBody, p);
					// f1 is copied into a local first. The lambda captures a variable, so calling
					// f1 directly would make it call itself after the reassignment.
					Func<ItemType, bool> baseFilter = f1;
					f1 = (d) => baseFilter(d) && this.CompiledFilter(d);
				}
				else
				{
					// With no base filter, the user expression and its compiled delegate are used
					// as they are.
					ex = this.FilterExpression;
					f1 = this.CompiledFilter;
				}
			}
			if (ex != null)
			{
				// Queryable.Where consumes the tree and Enumerable.Where the delegate, so ex and
				// f1 must describe the same predicate.
				if (Source is IQueryable<ItemType>) Source = ((IQueryable<ItemType>)Source).Where(ex);
				else Source = Source.Where(f1);
			}
			
			
			result = Source;
		
		
			
			return result;
		}
		}
		/// <summary>
		/// Runs the same pipeline as PrimaryKeyQuery but orders by __577856699, with its name
		/// filters supplied through the constructor.
		/// </summary>
		public class SecondaryKeyQuery<ItemType> : FileListControl2.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			
		
		
		/// <summary>
		/// Field names whose filters may be appended in BuildQuery; null means none.
		/// </summary>
		protected string[] nameFilters =  null ;
		
		public SecondaryKeyQuery(string[] filters)
		{
			nameFilters = filters;
			
		}
		/// <summary>
		/// The new instance shares this nameFilters array reference rather than a copy, and only
		/// ParameterExpr is set in the initializer.
		/// </summary>
		public override IQueryCopy Clone()
		{
			
			return new SecondaryKeyQuery<ItemType>(nameFilters)
			{
				ParameterExpr = this.ParameterExpr,
				
			};
		}
		public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
		{
			IEnumerable<ItemType> result;
			
			succeeded = true;
			
IEnumerable<ItemType> Source;
			if (QueryContext.SortAscending) {
				if (this.Source is IQueryable<ItemType>)  {
					IQueryable<ItemType> q = ((IQueryable<ItemType>)this.Source);
					
	{
		ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");

		// The key selector here is __577856699, reached through the FileRecord26 getter on d as
		// FileRecord23.
		Expression right = Expression.Property(Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26).GetMethod("get___577856699", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] {  }, null));

		Source = ((IQueryable<ItemType>)Queryable.OrderBy<ItemType, string>(q, Expression.Lambda<Func<ItemType, string>>(right, param)));
	}
				} else Source = this.Source.OrderBy<ItemType, string>((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)).__577856699);
			} else {
				if (this.Source is IQueryable<ItemType>) {
					IQueryable<ItemType> q = ((IQueryable<ItemType>)this.Source);
					
	{
		ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");

		Expression right = Expression.Property(Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26).GetMethod("get___577856699", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] {  }, null));

		Source = ((IQueryable<ItemType>)Queryable.OrderByDescending<ItemType, string>(q, Expression.Lambda<Func<ItemType, string>>(right, param)));
	}
				} else Source = this.Source.OrderByDescending<ItemType, string>((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)).__577856699);
			}
		;
			
	if (QueryContext.CurrentNode != null)
	{
		// As in the primary query, the node filter must succeed before any field filters are
		// appended.
		QueryContext.CurrentNode.Filter.ApplyTo<ItemType>(ref Source, out succeeded);
		if (!succeeded) return null;
	}

			if (nameFilters != null && nameFilters.Length > 0)
			{
				// Fields are matched to nameFilters by exact Name equality, using the default
				// string comparison of Contains.
				var ftp = QueryContext.Fields.Where(d => nameFilters.Contains(d.Name));
				var access = QueryContext.AccessGrants;
				foreach (var field in ftp)
				{
					if (field.IsPublic || (field.AccessObject != null && field.AccessObject.IsPublic))
					{
						//public and accessObject = true, it applies and we can't override
						continue;
					}
					bool skip = false;
					foreach (var access_item in access)
					{
						if (access_item.Name == field.Name)
						{
							//there was specfic grant (including deny), it applies and we can't add/or
							skip = true;
							break;
						}
					}
					if (!skip)
					{
						AppendResult undo;
						// Every appended field filter can fail on its own, and the first failure
						// abandons the whole build.
						field.Filter.Append<ItemType>(ref Source, QueryContext.SortAscending, out undo, out succeeded);
						if (!succeeded) return null;
					}
				}
			}
			
		
			Expression<Func<ItemType, bool>> ex = null;
			Func<ItemType, bool> f1 = null;
				
				
			ParameterExpression p;
			if (this.FilterExpression != null) p = this.FilterExpression.Parameters[0];
			else p = defaultParameter ?? (defaultParameter = Expression.Parameter(typeof(ItemType), "d"));
			
			// The same parameter rule applies here as in the primary query, so the AndAlso below
			// has a single shared parameter.
			base.BuildFilter(entry, nameFilters, p, out ex, out f1, out succeeded);
			if (!succeeded) return null;
				
			if (this.FilterExpression != null)
			{
				if (ex != null)
				{
					var newBody = Expression.AndAlso(ex.Body, this.FilterExpression.Body);
					ex = Expression.Lambda<Func<ItemType, bool>>(newBody, p);
					Func<ItemType, bool> baseFilter = f1;
					// The local baseFilter again prevents the new delegate from calling itself.
					f1 = (d) => baseFilter(d) && this.CompiledFilter(d);
				}
				else
				{
					ex = this.FilterExpression;
					f1 = this.CompiledFilter;
				}
			}
			if (ex != null)
			{
				// For an IQueryable source the combined predicate stays an expression tree, so the
				// provider receives it untranslated into a delegate.
				if (Source is IQueryable<ItemType>) Source = ((IQueryable<ItemType>)Source).Where(ex);
				else Source = Source.Where(f1);
			}
			
			
			result = Source;
		
		
			
			return result;
		}
		}
		/// <summary>
		/// Runs the same pipeline again, ordered by __1325259344, whose getter is taken from the
		/// IFileEntry interface.
		/// </summary>
		public class TertiaryKeyQuery<ItemType> : FileListControl2.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			
		
		
		protected string[] nameFilters =  null ;
		
		public TertiaryKeyQuery(string[] filters)
		{
			nameFilters = filters;
			
		}
		public override IQueryCopy Clone()
		{
			
			return new TertiaryKeyQuery<ItemType>(nameFilters)
			{
				ParameterExpr = this.ParameterExpr,
				
			};
		}
		/// <summary>
		/// The result carries the same ordering, node-filter, field-filter and predicate steps as
		/// the other two BuildQuery methods, in the same order.
		/// </summary>
		public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
		{
			IEnumerable<ItemType> result;
			
			succeeded = true;
			
IEnumerable<ItemType> Source;
			if (QueryContext.SortAscending) {
				if (this.Source is IQueryable<ItemType>)  {
					IQueryable<ItemType> q = ((IQueryable<ItemType>)this.Source);
					
	{
		ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");

		// The getter comes from IFileEntry while the parameter is first converted with TypeAs to
		// FileRecord23.
		Expression right = Expression.Property(Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1325259344", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] {  }, null));

		Source = ((IQueryable<ItemType>)Queryable.OrderBy<ItemType, string>(q, Expression.Lambda<Func<ItemType, string>>(right, param)));
	}
				} else Source = this.Source.OrderBy<ItemType, string>((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)d).__1325259344);
			} else {
				if (this.Source is IQueryable<ItemType>) {
					IQueryable<ItemType> q = ((IQueryable<ItemType>)this.Source);
					
	{
		ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");

		Expression right = Expression.Property(Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1325259344", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] {  }, null));

		Source = ((IQueryable<ItemType>)Queryable.OrderByDescending<ItemType, string>(q, Expression.Lambda<Func<ItemType, string>>(right, param)));
	}
				} else Source = this.Source.OrderByDescending<ItemType, string>((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)d).__1325259344);
			}
		;
			
	if (QueryContext.CurrentNode != null)
	{
		// A failed node filter returns null before the sequence is touched further.
		QueryContext.CurrentNode.Filter.ApplyTo<ItemType>(ref Source, out succeeded);
		if (!succeeded) return null;
	}

			if (nameFilters != null && nameFilters.Length > 0)
			{
				var ftp = QueryContext.Fields.Where(d => nameFilters.Contains(d.Name));
				var access = QueryContext.AccessGrants;
				foreach (var field in ftp)
				{
					if (field.IsPublic || (field.AccessObject != null && field.AccessObject.IsPublic))
					{
						//public and accessObject = true, it applies and we can't override
						continue;
					}
					bool skip = false;
					foreach (var access_item in access)
					{
						if (access_item.Name == field.Name)
						{
							//there was specfic grant (including deny), it applies and we can't add/or
							skip = true;
							break;
						}
					}
					if (!skip)
					{
						AppendResult undo;
						// A failed append returns null, and appends that already succeeded are not
						// passed back to the caller.
						field.Filter.Append<ItemType>(ref Source, QueryContext.SortAscending, out undo, out succeeded);
						if (!succeeded) return null;
					}
				}
			}
			
		
			Expression<Func<ItemType, bool>> ex = null;
			Func<ItemType, bool> f1 = null;
				
				
			ParameterExpression p;
			if (this.FilterExpression != null) p = this.FilterExpression.Parameters[0];
			else p = defaultParameter ?? (defaultParameter = Expression.Parameter(typeof(ItemType), "d"));
			
			base.BuildFilter(entry, nameFilters, p, out ex, out f1, out succeeded);
			if (!succeeded) return null;
				
			if (this.FilterExpression != null)
			{
				if (ex != null)
				{
					var newBody = Expression.AndAlso(ex.Body, this.FilterExpression.Body);
					ex = Expression.Lambda<Func<ItemType, bool>>(newBody, p);
					Func<ItemType, bool> baseFilter = f1;
					f1 = (d) => baseFilter(d) && this.CompiledFilter(d);
				}
				else
				{
					ex = this.FilterExpression;
					f1 = this.CompiledFilter;
				}
			}
			if (ex != null)
			{
				// Only one Where is added, carrying the whole combined predicate.
				if (Source is IQueryable<ItemType>) Source = ((IQueryable<ItemType>)Source).Where(ex);
				else Source = Source.Where(f1);
			}
			
			
			result = Source;
		
		
			
			// May return the sorted source with no Where step at all when no filter expression
			// exists.
			return result;
		}
		}
		public partial class LongSortedQuery<ItemType> : FileListControl2.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			
		
		
		/// <summary>
		/// Holds the constructor's filters under the name NameFilter, and Clone passes them on.
		/// </summary>
		protected string[] NameFilter =  null ;
		
		public LongSortedQuery(string[] filters)
		{
			NameFilter = filters;
			
		}
		/// <summary>
		/// Copies the NameFilter array reference and ParameterExpr into a new LongSortedQuery.
		/// </summary>
		public override IQueryCopy Clone()
		{
			
			return new LongSortedQuery<ItemType>(NameFilter)
			{
				ParameterExpr = this.ParameterExpr,
				
			};
		}
		}
	}
}
