/*
 * Builds sorted, filtered file-entry queries for FileQueryView, one nested class per sort key.
 * Each BuildQuery follows the same pipeline. It orders Source by a key read through a FileRecord26
 * cast, ascending or descending as QueryContext._566407612 decides. It then lets
 * QueryContext._909329986 and each selected, not-yet-sorted node in QueryContext._976691184 rework
 * the result by ref, and finally applies a combined Where filter. Any step that reports failure
 * makes BuildQuery return null with success false. The Clone methods copy the FilterNames array
 * reference and __1768156952 into a new instance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.Reflection;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileQueryView : System.Windows.DependencyObject, IPagedDocument
	{

		public partial class FlagSortedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

#region overrides
			/// <summary>
			/// Output is a deferred sequence ordered by the nullable bool key __945901087. The
			/// outcome comes back in success, and null is returned whenever a later step fails.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
			{
				IEnumerable<ItemType> result;
				bool f;
				success = true;
                if (QueryContext._566407612)
                {
					// For an IQueryable source, the key selector is built as an expression tree,
					// so the query provider receives an ordering it can translate. Other sources
					// get a compiled lambda over the same property.
					if (Source is IQueryable<ItemType>)
					{
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var p = Expression.Parameter(typeof(ItemType),"d");
						// The property is located through the get___945901087 accessor declared on
						// IFileEntry, applied to the item cast with TypeAs to FileRecord26.
						result = query.OrderBy(Expression.Lambda<Func<ItemType,Nullable<bool>>>(
							Expression.Property(Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___945901087", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), p));
					}	
					else result = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)).__945901087);
				}
				else
				{
					// When QueryContext._566407612 is false, the same key is used with descending
					// order.
					if (Source is IQueryable<ItemType>)
					{
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var p = Expression.Parameter(typeof(ItemType),"d");
						result = query.OrderByDescending(Expression.Lambda<Func<ItemType,Nullable<bool>>>(
							Expression.Property(Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___945901087", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), p));
					}	
					else result = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)).__945901087);
				}
				// With no QueryContext._909329986 set, this step is skipped. Otherwise its
				// _377027632 may replace result via the ref argument, and a failure ends the
				// build.
				if (QueryContext._909329986!=null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out success);
					if (!success) return null;
				}
				// This runs only for a non-empty FilterNames. A null or empty array appends
				// nothing here.
				if (FilterNames!=null && FilterNames.Length > 0)
				{
					var nodes = QueryContext._976691184;
                    // Nodes are selected by exact Name match. With FilterNames {"a","b"} and nodes
                    // a, b and c, only a and b pass.
                    var matches = nodes.Where(d => FilterNames.Contains(d.Name));
					var sortedNodes = QueryContext.__1125584296;
					foreach (var p in matches)
					{
						// A node is skipped if its own _213761316 flag is set, or if it has a
						// non-null _426120368 whose flag is set.
						if ((p._213761316) || ((p._426120368!=null) && p._426120368._213761316)) continue;
						f = false;
						// Linear scan of QueryContext.__1125584296 for a node with the same Name.
						// A match means that node is already covered and must not be appended
						// twice.
						foreach (var other in sortedNodes)
						{
							if (other.Name==p.Name)
							{
								f = true;
								break;
							}
						}
						if (!f){
							// The ordering direction goes along as a nullable bool, so the
							// appended part follows the same ascending or descending choice. A
							// failure ends the build.
							p._377027632.Append<ItemType>(ref result, new Nullable<bool>(QueryContext._566407612), out AppendResult appendResult, out success);
							if (!success) return null;
						}
					}
				}
				Expression<Func<ItemType,bool>> filter = null;
								var combined = default(Func<ItemType,bool>)
;
				var parameter = default(ParameterExpression);
				// Both predicates must share one ParameterExpression for AndAlso of their bodies
				// to form a valid lambda. The parameter is therefore taken from __1510851633, or
				// else from _1860837233, which is created once and reused on later builds.
				if (
					__1510851633!=null)
					parameter = __1510851633.Parameters[0];
				else
					parameter = _1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType),"d"));
				// Produces both an expression filter and a compiled predicate for entry and
				// FilterNames, built on the shared parameter.
				_147161953(entry, FilterNames, parameter, out filter, out var predicate, out success);
				if (!success) return null;
				if (
					__1510851633!=null)
				{
					// When both filters exist, the bodies are joined with AndAlso, so filter x and
					// __1510851633 y become d => x && y. The compiled forms are joined the same
					// way in both.
					if (filter != null)
					{
						var b = Expression.AndAlso(filter.Body, __1510851633.Body);
						filter = Expression.Lambda<Func<ItemType,bool>>(b, parameter);
						Func<ItemType,bool> both = d => predicate(d) && __1488656347(d);
;
						combined = both;
					}
					else
					{
						// With no filter of its own, __1510851633 and its compiled form
						// __1488656347 are used alone.
						filter = __1510851633;
						predicate = __1488656347;
					}
				}
				if (filter != null)
				{
                    // Queryable results take the expression, so the provider can translate it.
                    // In-memory results take the combined delegate, or predicate when nothing was
                    // combined.
                    if (result is IQueryable<ItemType>) result = ((IQueryable<ItemType>)result).AsQueryable().Where(filter);
					else result = result.Where((combined ?? predicate));
				}
				// None of the LINQ operators applied in this method enumerate the source.
				return result;
			}
#endregion

		}

		/// <summary>
		/// Same pipeline as FlagSortedQuery, with the string key _1826570197 as the sort key.
		/// </summary>
		public class NameSortedQuery<TEntry> : FileQueryBase<TEntry> where TEntry : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// The array is stored by reference, and clones share it.
			/// </summary>
			protected string[] FilterNames = null;
			public NameSortedQuery(string[] filterNames)
			{
				FilterNames = filterNames;
			}

#region overrides
			/// <summary>
			/// Only FilterNames and __1768156952 are assigned to the new instance here.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.NameSortedQuery<TEntry>(FilterNames){__1768156952=__1768156952};
			}

			/// <summary>
			/// Steps match FlagSortedQuery.BuildQuery; only the key accessor get__1826570197 and
			/// its string type differ.
			/// </summary>
			public override IEnumerable<TEntry> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
			{
				IEnumerable<TEntry> result;
				bool f;
				success = true;
                // True sorts ascending and false sorts descending. The same flag is passed on to
                // Append below.
                if (QueryContext._566407612)
                {
					if (Source is IQueryable<TEntry>)
					{
						var query = ((IQueryable<TEntry>)Source).AsQueryable();
						var p = Expression.Parameter(typeof(TEntry),"d");
						result = query.OrderBy(Expression.Lambda<Func<TEntry,string>>(
							Expression.Property(Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1826570197", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), p));
					}	
					else result = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26))._1826570197);
				}
				else
				{
					if (Source is IQueryable<TEntry>)
					{
						var query = ((IQueryable<TEntry>)Source).AsQueryable();
						var p = Expression.Parameter(typeof(TEntry),"d");
						result = query.OrderByDescending(Expression.Lambda<Func<TEntry,string>>(
							Expression.Property(Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1826570197", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), p));
					}	
					else result = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26))._1826570197);
				}
				if (QueryContext._909329986!=null)
				{
					QueryContext._909329986._377027632.__1968430632<TEntry>(ref result, out success);
					if (!success) return null;
				}
				// Nodes whose Name appears in FilterNames and that are not already in __1125584296
				// are appended unless flagged.
				if (FilterNames!=null && FilterNames.Length > 0)
				{
					var nodes = QueryContext._976691184;
                    var matches = nodes.Where(d => FilterNames.Contains(d.Name));
					var sortedNodes = QueryContext.__1125584296;
					foreach (var p in matches)
					{
						if ((p._213761316) || ((p._426120368!=null) && p._426120368._213761316)) continue;
						f = false;
						foreach (var other in sortedNodes)
						{
							if (other.Name==p.Name)
							{
								f = true;
								break;
							}
						}
						if (!f){
							p._377027632.Append<TEntry>(ref result, new Nullable<bool>(QueryContext._566407612), out AppendResult appendResult, out success);
							if (!success) return null;
						}
					}
				}
				Expression<Func<TEntry,bool>> filter = null;
								var combined = default(Func<TEntry,bool>)
;
				var parameter = default(ParameterExpression);
				if (
					__1510851633!=null)
					parameter = __1510851633.Parameters[0];
				else
					parameter = _1860837233 ?? (_1860837233 = Expression.Parameter(typeof(TEntry),"d"));
				// The shared parameter lets this filter be ANDed with __1510851633 below.
				_147161953(entry, FilterNames, parameter, out filter, out var predicate, out success);
				if (!success) return null;
				if (
					__1510851633!=null)
				{
					if (filter != null)
					{
						var b = Expression.AndAlso(filter.Body, __1510851633.Body);
						filter = Expression.Lambda<Func<TEntry,bool>>(b, parameter);
						Func<TEntry,bool> both = d => predicate(d) && __1488656347(d);
;
						combined = both;
					}
					else
					{
						filter = __1510851633;
						predicate = __1488656347;
					}
				}
				if (filter != null)
				{
                    // With no filter from either source, result is returned only sorted.
                    if (result is IQueryable<TEntry>) result = ((IQueryable<TEntry>)result).AsQueryable().Where(filter);
					else result = result.Where((combined ?? predicate));
				}
				return result;
			}
#endregion

		}

		/// <summary>
		/// Same pipeline, with a nullable DateTime key __1124629653 as the sort key.
		/// </summary>
		public class DateSortedQuery<TEntry> : FileQueryBase<TEntry> where TEntry : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// Shared with clones by reference.
			/// </summary>
			protected string[] FilterNames = null;
			public DateSortedQuery(string[] filterNames)
			{
				FilterNames = filterNames;
			}

#region overrides
			/// <summary>
			/// The new instance receives only FilterNames and __1768156952 from this one.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DateSortedQuery<TEntry>(FilterNames){__1768156952=__1768156952};
			}

			/// <summary>
			/// Steps match the other BuildQuery methods; only the key accessor get___1124629653 and
			/// its Nullable&lt;DateTime&gt; type differ.
			/// </summary>
			public override IEnumerable<TEntry> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
			{
				IEnumerable<TEntry> result;
				bool f;
				success = true;
                // The flag picks OrderBy or OrderByDescending on the date key.
                if (QueryContext._566407612)
                {
					if (Source is IQueryable<TEntry>)
					{
						var query = ((IQueryable<TEntry>)Source).AsQueryable();
						var p = Expression.Parameter(typeof(TEntry),"d");
						result = query.OrderBy(Expression.Lambda<Func<TEntry,Nullable<DateTime>>>(
							Expression.Property(Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1124629653", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), p));
					}	
					else result = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)).__1124629653);
				}
				else
				{
					if (Source is IQueryable<TEntry>)
					{
						var query = ((IQueryable<TEntry>)Source).AsQueryable();
						var p = Expression.Parameter(typeof(TEntry),"d");
						result = query.OrderByDescending(Expression.Lambda<Func<TEntry,Nullable<DateTime>>>(
							Expression.Property(Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1124629653", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), p));
					}	
					else result = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)).__1124629653);
				}
				if (QueryContext._909329986!=null)
				{
					QueryContext._909329986._377027632.__1968430632<TEntry>(ref result, out success);
					if (!success) return null;
				}
				// Only a non-empty FilterNames can append nodes to the result.
				if (FilterNames!=null && FilterNames.Length > 0)
				{
					var nodes = QueryContext._976691184;
                    var matches = nodes.Where(d => FilterNames.Contains(d.Name));
					var sortedNodes = QueryContext.__1125584296;
					foreach (var p in matches)
					{
						if ((p._213761316) || ((p._426120368!=null) && p._426120368._213761316)) continue;
						f = false;
						foreach (var other in sortedNodes)
						{
							if (other.Name==p.Name)
							{
								f = true;
								break;
							}
						}
						if (!f){
							p._377027632.Append<TEntry>(ref result, new Nullable<bool>(QueryContext._566407612), out AppendResult appendResult, out success);
							if (!success) return null;
						}
					}
				}
				Expression<Func<TEntry,bool>> filter = null;
								var combined = default(Func<TEntry,bool>)
;
				var parameter = default(ParameterExpression);
				if (
					__1510851633!=null)
					parameter = __1510851633.Parameters[0];
				else
					parameter = _1860837233 ?? (_1860837233 = Expression.Parameter(typeof(TEntry),"d"));
				// A failed filter build makes this method return null.
				_147161953(entry, FilterNames, parameter, out filter, out var predicate, out success);
				if (!success) return null;
				if (
					__1510851633!=null)
				{
					if (filter != null)
					{
						var b = Expression.AndAlso(filter.Body, __1510851633.Body);
						filter = Expression.Lambda<Func<TEntry,bool>>(b, parameter);
						Func<TEntry,bool> both = d => predicate(d) && __1488656347(d);
;
						combined = both;
					}
					else
					{
						filter = __1510851633;
						predicate = __1488656347;
					}
				}
				if (filter != null)
				{
                    // The expression form is used for queryable results and the delegate form
                    // otherwise.
                    if (result is IQueryable<TEntry>) result = ((IQueryable<TEntry>)result).AsQueryable().Where(filter);
					else result = result.Where((combined ?? predicate));
				}
				// Caller receives the sorted, extended and filtered sequence.
				return result;
			}
#endregion

		}

		public partial class FlagQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// Holds the filter names given at construction; the array reference is shared with
			/// clones.
			/// </summary>
			protected string[] FilterNames = null;
			public FlagQuery(string[] filterNames)
			{
				FilterNames = filterNames;
			}
#region overrides
			/// <summary>
			/// The clone takes this instance's FilterNames array and __1768156952 value.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FlagQuery<ItemType>(FilterNames){__1768156952=__1768156952};
			}

#endregion

		}
	}
}
