/*
 * Builds the filtered, sorted item sequences behind the file list. The Label, Size and Path
 * queries each order Source by one FileEntry3 field (FileName, FileSize or FilePath), in the
 * direction given by QueryContext.SortAscending. Each then lets the current sort node extend that
 * order, adds sorters for the named filter columns, and applies a predicate from BuildPredicate
 * joined with any FilterExpression. Queryable sources keep expression trees and other sources use
 * delegates. A step that sets ok to false makes Enumerate return null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView7 : DependencyObject, IPagedDocument
	{
		public partial class LabelQuery<ItemType> : QueryBase<ItemType>
			where ItemType: IFileEntry
		{
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				// ok starts true so that a run in which no step fails reports success; each later
				// step may overwrite it.
				ok=true;
				IEnumerable<ItemType> e;
				{
					if(QueryContext.SortAscending)
					{
						// Testing for IQueryable selects Queryable.OrderBy, which keeps the key
						// lambda as an expression tree for the query provider; any other source is
						// ordered in memory by Enumerable.OrderBy.
						if(Source is IQueryable<ItemType>)
							e=(Source as IQueryable<ItemType>).OrderBy(d=>(d as Data.FileSystemVShellDB.FileEntry3).FileName);
						else
							e=Source.OrderBy(d=>(d as Data.FileSystemVShellDB.FileEntry3).FileName);
					}
					else
					{
						if(Source is IQueryable<ItemType>)
							e=(Source as IQueryable<ItemType>).OrderByDescending(d=>(d as Data.FileSystemVShellDB.FileEntry3).FileName);
						else
							e=Source.OrderByDescending(d=>(d as Data.FileSystemVShellDB.FileEntry3).FileName);
					}
				}
				// e is passed by ref so the current sort node can chain its ordering onto the
				// primary FileName order and replace the sequence; if it fails, the whole
				// enumeration is abandoned.
				if(QueryContext.CurrentSortNode!=null)
				{
					QueryContext.CurrentSortNode.Sorter.ContinueSort<ItemType>(ref e,out ok);
					if(!ok)return null;
				}
				{
					IEnumerable<FileNode> f;
					FileNode[] o;
					bool s;
					AppendResult v;
					// Only columns named in FilterNames take part, and a column is skipped if it
					// or its parent is disabled or if a column of the same Name is already in
					// SortedColumns. For example, with FilterNames {A, B} and B already sorted,
					// only A's sorter is appended.
					if((FilterNames!=null)&&(FilterNames.Length>0))
					{
						f=QueryContext.Columns.Where(d=>FilterNames.Contains(d.Name));
						o=QueryContext.SortedColumns;
						foreach(var p in f)
						{
							if(p.IsDisabled||((p.Parent!=null)&&p.Parent.IsDisabled))
								continue;
							s=false;
							foreach(var t in o)
							{
								if(t.Name==p.Name){s=true;break;}
							}
							if(!s)
							{
								p.Sorter.Append<ItemType>(ref e,QueryContext.SortAscending,out v,out ok);
								if(!ok)return null;
							}
						}
					}
				}
				var x=null as Expression<Func<ItemType,bool>>;
				var pred=null as Func<ItemType,bool>;
				var ar=null as Func<ItemType , bool>;
				// The predicate must use the same ParameterExpression object that the
				// FilterExpression body refers to, or the combined lambda below would reference an
				// unbound parameter. Without a FilterExpression, a parameter named d is created
				// once and cached in parameter for later calls.
				ParameterExpression @as;
				if(FilterExpression!=null)
					@as=FilterExpression.Parameters[0];
				else
				{
					if(parameter==null)
						parameter=Expression.Parameter(typeof(ItemType),"d");
					@as=parameter;
				}
				// BuildPredicate supplies an expression x and a delegate pred for this entry and
				// filter names; a null x means it adds no condition of its own.
				BuildPredicate(entry,FilterNames,@as,out x,out pred,out ok);
				if(!ok)return null;
				if(FilterExpression!=null)
				{
					if(x!=null)
					{
						// Both bodies share @as, so joining them with AndAlso under one lambda is
						// valid; ar is the same conjunction for in-memory sequences and
						// short-circuits like AndAlso.
						var y=Expression.AndAlso(x.Body,FilterExpression.Body);
						x=Expression.Lambda<Func<ItemType,bool>>(y,@as);
						ar=d=>(pred(d)&&FilterPredicate(d));
					}
					else
					{
						// With no predicate of its own, the existing FilterExpression and
						// FilterPredicate are used unchanged.
						x=FilterExpression;pred=FilterPredicate;
					}
				}
				// A null x leaves e only sorted. A queryable e takes the expression; an in-memory
				// e uses ar when both filters were combined, and pred otherwise.
				if(x!=null)
				{
					if(e is IQueryable<ItemType>)
						e=(e as IQueryable<ItemType>).Where(x);
					else
					{
						e=e.Where(ar??pred);
					}
				}
				return e;
			}
		}
		/// <summary>
		/// Runs the same pipeline as LabelQuery, except that the primary order key is FileSize.
		/// </summary>
		public class SizeSortedQuery<ItemType> : QueryBase<ItemType>
			where ItemType: IFileEntry
		{
			/// <summary>
			/// Holds the column names whose sorters are appended and which are passed to
			/// BuildPredicate; a null or empty array skips the appending.
			/// </summary>
			protected string[] FilterNames=null;
			public SizeSortedQuery(string[] filterNames)
			{
				FilterNames=filterNames;
			}
			/// <summary>
			/// The copy receives the same FilterNames array reference, not a copy of it, plus
			/// ParameterExpr; this initializer carries over nothing else.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return(FileListView7.SizeSortedQuery<ItemType>)(new FileListView7.SizeSortedQuery<ItemType>(FilterNames)
				{
					ParameterExpr=ParameterExpr,
				}
				);
			}
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				ok=true;
				IEnumerable<ItemType> e;
				{
					// The primary key here is FileSize; the direction and the
					// queryable-versus-in-memory choice work as in LabelQuery.
					if(QueryContext.SortAscending)
					{
						if(Source is IQueryable<ItemType>)
							e=(Source as IQueryable<ItemType>).OrderBy(d=>(d as Data.FileSystemVShellDB.FileEntry3).FileSize);
						else
							e=Source.OrderBy(d=>(d as Data.FileSystemVShellDB.FileEntry3).FileSize);
					}
					else
					{
						if(Source is IQueryable<ItemType>)
							e=(Source as IQueryable<ItemType>).OrderByDescending(d=>(d as Data.FileSystemVShellDB.FileEntry3).FileSize);
						else
							e=Source.OrderByDescending(d=>(d as Data.FileSystemVShellDB.FileEntry3).FileSize);
					}
				}
				if(QueryContext.CurrentSortNode!=null)
				{
					QueryContext.CurrentSortNode.Sorter.ContinueSort<ItemType>(ref e,out ok);
					if(!ok)return null;
				}
				{
					IEnumerable<FileNode> f;
					FileNode[] o;
					bool s;
					AppendResult v;
					// A column is appended only if it is enabled, its parent is not disabled, and
					// its Name is not already among SortedColumns.
					if((FilterNames!=null)&&(FilterNames.Length>0))
					{
						f=QueryContext.Columns.Where(d=>FilterNames.Contains(d.Name));
						o=QueryContext.SortedColumns;
						foreach(var p in f)
						{
							if(p.IsDisabled||((p.Parent!=null)&&p.Parent.IsDisabled))
								continue;
							s=false;
							foreach(var t in o)
							{
								if(t.Name==p.Name){s=true;break;}
							}
							if(!s)
							{
								p.Sorter.Append<ItemType>(ref e,QueryContext.SortAscending,out v,out ok);
								if(!ok)return null;
							}
						}
					}
				}
				var x=null as Expression<Func<ItemType,bool>>;
				var pred=null as Func<ItemType,bool>;
				var ar=null as Func<ItemType , bool>;
				ParameterExpression @as;
				if(FilterExpression!=null)
					@as=FilterExpression.Parameters[0];
				else
				{
					if(parameter==null)
						parameter=Expression.Parameter(typeof(ItemType),"d");
					@as=parameter;
				}
				// A failure reported by BuildPredicate drops the whole result, even though sorting
				// has already been set up.
				BuildPredicate(entry,FilterNames,@as,out x,out pred,out ok);
				if(!ok)return null;
				if(FilterExpression!=null)
				{
					if(x!=null)
					{
						var y=Expression.AndAlso(x.Body,FilterExpression.Body);
						x=Expression.Lambda<Func<ItemType,bool>>(y,@as);
						ar=d=>(pred(d)&&FilterPredicate(d));
					}
					else
					{
						x=FilterExpression;pred=FilterPredicate;
					}
				}
				if(x!=null)
				{
					if(e is IQueryable<ItemType>)
						e=(e as IQueryable<ItemType>).Where(x);
					else
					{
						e=e.Where(ar??pred);
					}
				}
				return e;
			}
		}
		/// <summary>
		/// Runs the same pipeline again, with FilePath as the primary order key.
		/// </summary>
		public class PathSortedQuery<ItemType> : QueryBase<ItemType>
			where ItemType: IFileEntry
		{
			protected string[] FilterNames=null;
			public PathSortedQuery(string[] filterNames)
			{
				FilterNames=filterNames;
			}
			/// <summary>
			/// Only FilterNames (as a shared reference) and ParameterExpr are carried into the new
			/// instance.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return(FileListView7.PathSortedQuery<ItemType>)(new FileListView7.PathSortedQuery<ItemType>(FilterNames)
				{
					ParameterExpr=ParameterExpr,
				}
				);
			}
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				ok=true;
				IEnumerable<ItemType> e;
				{
					// For in-memory sources, FilePath values are ordered by the default string
					// comparer; for queryable sources, the provider decides the comparison.
					if(QueryContext.SortAscending)
					{
						if(Source is IQueryable<ItemType>)
							e=(Source as IQueryable<ItemType>).OrderBy(d=>(d as Data.FileSystemVShellDB.FileEntry3).FilePath);
						else
							e=Source.OrderBy(d=>(d as Data.FileSystemVShellDB.FileEntry3).FilePath);
					}
					else
					{
						if(Source is IQueryable<ItemType>)
							e=(Source as IQueryable<ItemType>).OrderByDescending(d=>(d as Data.FileSystemVShellDB.FileEntry3).FilePath);
						else
							e=Source.OrderByDescending(d=>(d as Data.FileSystemVShellDB.FileEntry3).FilePath);
					}
				}
				if(QueryContext.CurrentSortNode!=null)
				{
					QueryContext.CurrentSortNode.Sorter.ContinueSort<ItemType>(ref e,out ok);
					if(!ok)return null;
				}
				{
					IEnumerable<FileNode> f;
					FileNode[] o;
					bool s;
					AppendResult v;
					// This is the same column selection as in the other queries: filter columns
					// that are disabled, under a disabled parent or already sorted are left out.
					if((FilterNames!=null)&&(FilterNames.Length>0))
					{
						f=QueryContext.Columns.Where(d=>FilterNames.Contains(d.Name));
						o=QueryContext.SortedColumns;
						foreach(var p in f)
						{
							if(p.IsDisabled||((p.Parent!=null)&&p.Parent.IsDisabled))
								continue;
							s=false;
							foreach(var t in o)
							{
								if(t.Name==p.Name){s=true;break;}
							}
							if(!s)
							{
								p.Sorter.Append<ItemType>(ref e,QueryContext.SortAscending,out v,out ok);
								if(!ok)return null;
							}
						}
					}
				}
				var x=null as Expression<Func<ItemType,bool>>;
				var pred=null as Func<ItemType,bool>;
				var ar=null as Func<ItemType , bool>;
				ParameterExpression @as;
				if(FilterExpression!=null)
					@as=FilterExpression.Parameters[0];
				else
				{
					if(parameter==null)
						parameter=Expression.Parameter(typeof(ItemType),"d");
					@as=parameter;
				}
				BuildPredicate(entry,FilterNames,@as,out x,out pred,out ok);
				if(!ok)return null;
				// When both a built predicate and a FilterExpression exist, they are required
				// together; otherwise whichever one exists is used alone.
				if(FilterExpression!=null)
				{
					if(x!=null)
					{
						var y=Expression.AndAlso(x.Body,FilterExpression.Body);
						x=Expression.Lambda<Func<ItemType,bool>>(y,@as);
						ar=d=>(pred(d)&&FilterPredicate(d));
					}
					else
					{
						x=FilterExpression;pred=FilterPredicate;
					}
				}
				// Queryable sequences receive the combined expression so the provider can evaluate
				// it; other sequences are filtered by delegate.
				if(x!=null)
				{
					if(e is IQueryable<ItemType>)
						e=(e as IQueryable<ItemType>).Where(x);
					else
					{
						e=e.Where(ar??pred);
					}
				}
				return e;
			}
		}
		public partial class FlagSortedQuery<ItemType> : QueryBase<ItemType>
			where ItemType: IFileEntry
		{
			/// <summary>
			/// Column names given at construction; Clone passes this same array to the new
			/// instance.
			/// </summary>
			protected string[] FilterNames=null;
			public FlagSortedQuery(string[] filterNames)
			{
				FilterNames=filterNames;
			}
			/// <summary>
			/// The clone keeps FilterNames and ParameterExpr, so a copied query filters on the same
			/// columns as the original.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return(FileListView7.FlagSortedQuery<ItemType>)(new FileListView7.FlagSortedQuery<ItemType>(FilterNames)
				{
					ParameterExpr=ParameterExpr,
				}
				);
			}
		}
	}
}
