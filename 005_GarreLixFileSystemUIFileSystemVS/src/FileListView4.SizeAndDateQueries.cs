/*
 * Builds deferred, ordered and filtered sequences of file entries, one query class per sort key,
 * each reading a different nullable key through IFileEntry on entries cast to FileEntry5. Each
 * BuildQuery follows the same path. It orders Source by its key, ascending when
 * QueryContext._566407612 is true and descending otherwise, and lets QueryContext._909329986
 * adjust the result. It then appends the contents of name-matched FileNode objects and applies a
 * filter from _147161953, ANDed with the instance's __1510851633 when that is set. IQueryable
 * sequences get expression trees and other sequences get delegates, and any failing step makes
 * BuildQuery return null.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
   public partial class FileListView4 : System.Windows.DependencyObject, IPagedDocument
   {

      public partial class BySizeQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
      {
         // Its own order, first in a page's continuation: the root's LastStay (__1918805074).
         protected override string[] SortFields { get { return new[] { "LastStay" }; } }
         /// <summary>
         /// Returns a lazy sequence; only the matched-node loop below runs during this call.
         /// success starts true and is changed only by the called steps, and each check returns
         /// null right after a failure.
         /// </summary>
         public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
         {
            System.Collections.Generic.IEnumerable<ItemType> items;
            System.Collections.Generic.IEnumerable<FileNode> matchedNodes;
            FileNode[] excludedNodes;
            bool found;
            AppendResult appendResult;
            System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
            System.Func<ItemType, bool> combined;
            System.Linq.Expressions.ParameterExpression parameter;
            System.Func<FileNode, bool> nameMatch = null;
            System.Func<ItemType, bool> matchesBoth = null;
            // A new scope per call, so the MatchesBoth delegate made below reads this call's
            // Predicate; Owner lets it reach __1488656347 on this query.
            FileListView4.BySizeQuery<ItemType>.PredicateScope scope = new FileListView4.BySizeQuery<ItemType>.PredicateScope();
            scope.Owner = this;
            success = true;


            // The same flag that chooses OrderBy or OrderByDescending here is also passed to every
            // Append call below.
            if (this.QueryContext._566407612)
            {
               // A queryable source gets the key selector as an expression tree, d => (d as
               // FileEntry5).__1918805074. A provider can inspect and translate that tree, which
               // it can't do with a compiled delegate.
               if (this.Source is System.Linq.IQueryable<ItemType>)
               {
                  System.Linq.IQueryable<ItemType> query = ((System.Linq.IQueryable<ItemType>)(this.Source)).AsQueryable();
                  var itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                  // The getter is found on IFileEntry by name, with public and non-public instance
                  // flags and an empty parameter list. Expression.Property accepts that getter
                  // MethodInfo as the accessor on the FileEntry5-typed TypeAs node.
                  var keyExpression = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1918805074", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null));
                  var lambdaParameters = new System.Linq.Expressions.ParameterExpression[1];
                  lambdaParameters[0] = itemParameter;

                  // The delegate type names long? as the key type because the getter returns
                  // long?; Expression.Lambda rejects a body whose type doesn't fit the declared
                  // return type.
                  items = query.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<long>>>(keyExpression, lambdaParameters));
               }
               else items = this.Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).__1918805074);
            }

            else
            {
               if (this.Source is System.Linq.IQueryable<ItemType>)
               {
                  System.Linq.IQueryable<ItemType> query = ((System.Linq.IQueryable<ItemType>)(this.Source)).AsQueryable();
                  var itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                  var keyExpression = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1918805074", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null));
                  var lambdaParameters = new System.Linq.Expressions.ParameterExpression[1];
                  lambdaParameters[0] = itemParameter;

                  items = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<long>>>(keyExpression, lambdaParameters));
               }
               else items = this.Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).__1918805074);
            }
            // When QueryContext._909329986 is set, its _377027632 may replace items through the
            // ref argument. A failure here ends the build before any node contents are appended.
            if (this.QueryContext._909329986 != null)
            {
               this.QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out success);
               if (!success) return null;
            }
            // A null or empty FilterNames skips node appending entirely and goes straight to
            // filtering.
            if (FilterNames != null && FilterNames.Length > 0)
            {
               // Enumerable.Contains on a string array uses ordinal, case-sensitive equality, so
               // FilterNames {"Docs"} matches a node named "Docs" but not "docs". The lambda is
               // cached only in this local, so each call creates it again.
               matchedNodes = this.QueryContext._976691184.Where(nameMatch ?? (nameMatch = d => FilterNames.Contains(d.Name)));
               // Nodes from this array block appending when their name matches; the comparison is
               // by name only.
               excludedNodes = this.QueryContext.__1125584296;
               foreach (FileNode node in matchedNodes)
               {
                  // A node is skipped when its own _213761316 is set, or when _426120368 is
                  // non-null and has _213761316 set. A null _426120368 just goes on to the
                  // exclusion check.
                  if (node._213761316 || (node._426120368 != null && node._426120368._213761316)) continue;
                  found = false;
                  // Linear scan by Name, so a different FileNode instance with the same name still
                  // counts. Example: matched "A" and "B" with an excluded node named "B" appends
                  // only A's contents.
                  foreach (var excluded in excludedNodes)
                  {
                     if (excluded.Name == node.Name)
                     {
                        found = true;
                        break;
                     }
                  }
                  if (!found)
                  {
                     // Each surviving node extends items through its _377027632, again by ref, in
                     // the order the matched nodes enumerate. The first failure returns null, so
                     // the partly built sequence is never returned.
                     node._377027632.Append<ItemType>(ref items, this.QueryContext._566407612, out appendResult, out success);
                     if (!success) return null;
                  }
               }
            }
            filter = null;
            scope.Predicate = null;
            combined = null;
            // When __1510851633 exists, its own parameter is reused so that the body from
            // _147161953 and __1510851633.Body refer to one ParameterExpression. Joining bodies
            // with different parameters would leave one unbound when the lambda is compiled or
            // translated. Otherwise one parameter is created and cached in _1860837233 for later
            // calls.
            if (this.__1510851633 != null) parameter = this.__1510851633.Parameters[0];
            else parameter = this._1860837233 ?? (this._1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
            // Produces two forms of the filter: an expression for queryable sequences, and a
            // delegate written straight into scope.Predicate through the out field reference.
            // Either can come back null.
            _147161953(entry, FilterNames, parameter, out filter, out scope.Predicate, out success);
            if (!success) return null;
            if (this.__1510851633 != null)
            {
               if (filter != null)
               {
                  // Both bodies are joined with AndAlso under the shared parameter, so a provider
                  // sees a single condition. The delegate path gets MatchesBoth, which applies the
                  // same two checks in the same order.
                  filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filter.Body, this.__1510851633.Body), new System.Linq.Expressions.ParameterExpression[] { parameter });
                  combined = matchesBoth ?? (matchesBoth = new System.Func<ItemType, bool>(scope.MatchesBoth));
               }
               else
               {
                  // Without a filter from _147161953, the instance's own pair is used unchanged.
                  // That means __1510851633 for queryables and __1488656347 for delegates, the
                  // latter stored in scope.Predicate so the final Where uses it.
                  filter = this.__1510851633;
                  scope.Predicate = this.__1488656347;
               }
            }
            // When no filter came from either source, items is returned ordered and appended but
            // unfiltered.
            if (filter != null)
            {
               // items is tested here rather than Source because the earlier ref calls can replace
               // it. A sequence that is no longer IQueryable falls to the delegate branch, where
               // combined is set only when both filters exist.
               if (items is System.Linq.IQueryable<ItemType>) items = ((System.Linq.IQueryable<ItemType>)items).Where(filter);
               else items = items.Where(combined ?? scope.Predicate);
            }
            return items;
         }
         private static System.Nullable<long> SizeKeyOf(ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).__1918805074;
         private static System.Nullable<long> SizeKeyOfCopy(ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).__1918805074;
         private bool MatchesName(FileNode d) => FilterNames.Contains(d.Name);
         /// <summary>
         /// Holds the predicate in a heap object instead of a local, so the MatchesBoth delegate
         /// reads Predicate at call time, after _147161953 or the fallback has assigned it.
         /// </summary>
         internal sealed class PredicateScope
         {
            public System.Func<ItemType, bool> Predicate;
            public FileListView4.BySizeQuery<ItemType> Owner;

            public PredicateScope()
            {
            }

            /// <summary>
            /// Short-circuits, so __1488656347 runs only for items the first predicate accepts.
            /// Example: if Predicate rejects 9 of 10 items, __1488656347 is called once.
            /// </summary>
            public bool MatchesBoth(ItemType d) => Predicate(d) && Owner.__1488656347(d);
         }

      }

      public class ByDateQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
      {
         // Its own order, first in a page's continuation: the root's LastVisit (_380215588).
         protected override string[] SortFields { get { return new[] { "LastVisit" }; } }
         private static System.Func<ItemType, System.Nullable<System.DateTime>> DateSelector;
         private static System.Func<ItemType, System.Nullable<System.DateTime>> DateSelectorCopy;
         /// <summary>
         /// Null by default and left null when the constructor gets null; BuildQuery then skips
         /// node appending.
         /// </summary>
         protected string[] NameFilters = null;
         public ByDateQuery(string[] names)
         {
            this.NameFilters = names;
         }
         public override IQueryCopy Clone()
         {
            // The copy shares the same NameFilters array, since only the reference is passed.
            // ParameterExpr is the only other member this initializer sets.
            return new FileListView4.ByDateQuery<ItemType>(this.NameFilters) { ParameterExpr = this.ParameterExpr };
         }
         /// <summary>
         /// Same pipeline as the size query but keyed on _380215588, so every key selector and
         /// lambda type uses DateTime? in place of long?.
         /// </summary>
         public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
         {
            System.Collections.Generic.IEnumerable<ItemType> items;
            System.Collections.Generic.IEnumerable<FileNode> matchedNodes;
            FileNode[] excludedNodes;
            bool found;
            AppendResult appendResult;
            System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
            System.Func<ItemType, bool> combined;
            System.Linq.Expressions.ParameterExpression parameter;
            System.Func<FileNode, bool> nameMatch = null;
            System.Func<ItemType, bool> matchesBoth = null;
            FileListView4.ByDateQuery<ItemType>.DateScope scope = new FileListView4.ByDateQuery<ItemType>.DateScope();
            scope.Owner = this;
            success = true;


            // True gives the oldest key first through OrderBy; false gives the newest first
            // through OrderByDescending. The flag also reaches Append below.
            if (this.QueryContext._566407612)
            {
               if (this.Source is System.Linq.IQueryable<ItemType>)
               {
                  System.Linq.IQueryable<ItemType> query = ((System.Linq.IQueryable<ItemType>)(this.Source)).AsQueryable();
                  var itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                  // Looks up the parameterless _380215588 getter on IFileEntry by reflection, so
                  // the expression names the interface property on the FileEntry5-typed value.
                  var keyExpression = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__380215588", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null));
                  var lambdaParameters = new System.Linq.Expressions.ParameterExpression[1];
                  lambdaParameters[0] = itemParameter;

                  // Func<ItemType, DateTime?> has to match the getter's return type for
                  // Expression.Lambda to accept the body.
                  items = query.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(keyExpression, lambdaParameters));
               }
               else items = this.Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))._380215588);
            }

            else
            {
               if (this.Source is System.Linq.IQueryable<ItemType>)
               {
                  System.Linq.IQueryable<ItemType> query = ((System.Linq.IQueryable<ItemType>)(this.Source)).AsQueryable();
                  var itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                  var keyExpression = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__380215588", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null));
                  var lambdaParameters = new System.Linq.Expressions.ParameterExpression[1];
                  lambdaParameters[0] = itemParameter;

                  items = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(keyExpression, lambdaParameters));
               }
               else items = this.Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))._380215588);
            }
            // Any replacement of items by __1968430632 comes before node appending; on failure
            // nothing further is built.
            if (this.QueryContext._909329986 != null)
            {
               this.QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out success);
               if (!success) return null;
            }
            // Appending happens only when at least one name is given; an empty array behaves like
            // null here.
            if (NameFilters != null && NameFilters.Length > 0)
            {
               matchedNodes = this.QueryContext._976691184.Where(nameMatch ?? (nameMatch = d => NameFilters.Contains(d.Name)));
               excludedNodes = this.QueryContext.__1125584296;
               foreach (FileNode node in matchedNodes)
               {
                  // Both the node's own flag and its _426120368's flag (when present) exclude it
                  // before the name check runs.
                  if (node._213761316 || (node._426120368 != null && node._426120368._213761316)) continue;
                  found = false;
                  // A match on any excluded name stops the scan early and marks the node as
                  // excluded.
                  foreach (var excluded in excludedNodes)
                  {
                     if (excluded.Name == node.Name)
                     {
                        found = true;
                        break;
                     }
                  }
                  if (!found)
                  {
                     // Failure from any one node discards the whole result. Nodes appended earlier
                     // in this loop don't make the call succeed.
                     node._377027632.Append<ItemType>(ref items, this.QueryContext._566407612, out appendResult, out success);
                     if (!success) return null;
                  }
               }
            }
            filter = null;
            scope.Predicate = null;
            combined = null;
            // Sharing __1510851633's parameter keeps the later AndAlso body bound to a single
            // parameter.
            if (this.__1510851633 != null) parameter = this.__1510851633.Parameters[0];
            else parameter = this._1860837233 ?? (this._1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
            // scope.Predicate is filled here by reference, before the MatchesBoth delegate is
            // created, which reads it only when invoked.
            _147161953(entry, NameFilters, parameter, out filter, out scope.Predicate, out success);
            if (!success) return null;
            if (this.__1510851633 != null)
            {
               if (filter != null)
               {
                  // Builds d => filterBody && __1510851633.Body; the left side is tested first, as
                  // in MatchesBoth.
                  filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filter.Body, this.__1510851633.Body), new System.Linq.Expressions.ParameterExpression[] { parameter });
                  combined = matchesBoth ?? (matchesBoth = new System.Func<ItemType, bool>(scope.MatchesBoth));
               }
               else
               {
                  // Falls back to the instance's own expression and delegate when _147161953 gives
                  // no expression.
                  filter = this.__1510851633;
                  scope.Predicate = this.__1488656347;
               }
            }
            if (filter != null)
            {
               // The expression form is used whenever items is still queryable, even if a delegate
               // was also prepared.
               if (items is System.Linq.IQueryable<ItemType>) items = ((System.Linq.IQueryable<ItemType>)items).Where(filter);
               else items = items.Where(combined ?? scope.Predicate);
            }
            return items;
         }
         private static System.Nullable<System.DateTime> DateKeyOf(ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))._380215588;
         private static System.Nullable<System.DateTime> DateKeyOfCopy(ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))._380215588;
         private bool MatchesName(FileNode d) => NameFilters.Contains(d.Name);
         internal sealed class DateScope
         {
            public System.Func<ItemType, bool> Predicate;
            public FileListView4.ByDateQuery<ItemType> Owner;

            public DateScope()
            {
            }

            /// <summary>
            /// Returns false without calling __1488656347 when Predicate rejects the item.
            /// </summary>
            public bool MatchesBoth(ItemType d) => Predicate(d) && Owner.__1488656347(d);
         }

      }

      public class ByTimestampQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
      {
         // Its own order, first in a page's continuation: the root's LastWrite (_1879829469).
         protected override string[] SortFields { get { return new[] { "LastWrite" }; } }
         private static System.Func<ItemType, System.Nullable<System.DateTime>> TimestampSelector;
         private static System.Func<ItemType, System.Nullable<System.DateTime>> TimestampSelectorCopy;
         /// <summary>
         /// Null unless the constructor or a Clone supplied names; read by BuildQuery through the
         /// name test and its length check.
         /// </summary>
         protected string[] NameFilters = null;
         public ByTimestampQuery(string[] names)
         {
            this.NameFilters = names;
         }
         public override IQueryCopy Clone()
         {
            // Builds a new ByTimestampQuery around the same NameFilters reference and copies
            // ParameterExpr; changes to the shared array show in both instances.
            return new FileListView4.ByTimestampQuery<ItemType>(this.NameFilters) { ParameterExpr = this.ParameterExpr };
         }
         /// <summary>
         /// Identical flow to the date query except for the key, _1879829469, also read as
         /// DateTime? through the IFileEntry getter.
         /// </summary>
         public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
         {
            System.Collections.Generic.IEnumerable<ItemType> items;
            System.Collections.Generic.IEnumerable<FileNode> matchedNodes;
            FileNode[] excludedNodes;
            bool found;
            AppendResult appendResult;
            System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
            System.Func<ItemType, bool> combined;
            System.Linq.Expressions.ParameterExpression parameter;
            System.Func<FileNode, bool> nameMatch = null;
            System.Func<ItemType, bool> matchesBoth = null;
            FileListView4.ByTimestampQuery<ItemType>.TimestampScope scope = new FileListView4.ByTimestampQuery<ItemType>.TimestampScope();
            scope.Owner = this;
            success = true;


            // Ascending when the context flag is true, descending otherwise. Both branches build
            // the same selector and differ only in the ordering call.
            if (this.QueryContext._566407612)
            {
               if (this.Source is System.Linq.IQueryable<ItemType>)
               {
                  System.Linq.IQueryable<ItemType> query = ((System.Linq.IQueryable<ItemType>)(this.Source)).AsQueryable();
                  var itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                  // The TypeAs node keeps the expression typed as FileEntry5 while the property
                  // access goes through the IFileEntry getter found by name.
                  var keyExpression = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1879829469", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null));
                  var lambdaParameters = new System.Linq.Expressions.ParameterExpression[1];
                  lambdaParameters[0] = itemParameter;

                  items = query.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(keyExpression, lambdaParameters));
               }
               else items = this.Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))._1879829469);
            }

            else
            {
               if (this.Source is System.Linq.IQueryable<ItemType>)
               {
                  System.Linq.IQueryable<ItemType> query = ((System.Linq.IQueryable<ItemType>)(this.Source)).AsQueryable();
                  var itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                  var keyExpression = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1879829469", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null));
                  var lambdaParameters = new System.Linq.Expressions.ParameterExpression[1];
                  lambdaParameters[0] = itemParameter;

                  items = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(keyExpression, lambdaParameters));
               }
               else items = this.Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))._1879829469);
            }
            // Runs only when QueryContext._909329986 is non-null; a null value leaves the ordered
            // sequence as it is.
            if (this.QueryContext._909329986 != null)
            {
               this.QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out success);
               if (!success) return null;
            }
            // Node contents are added only for names in NameFilters, as in the other two queries.
            if (NameFilters != null && NameFilters.Length > 0)
            {
               matchedNodes = this.QueryContext._976691184.Where(nameMatch ?? (nameMatch = d => NameFilters.Contains(d.Name)));
               excludedNodes = this.QueryContext.__1125584296;
               foreach (FileNode node in matchedNodes)
               {
                  // Skips flagged nodes and nodes whose non-null _426120368 is flagged, without
                  // scanning the excluded list.
                  if (node._213761316 || (node._426120368 != null && node._426120368._213761316)) continue;
                  found = false;
                  foreach (var excluded in excludedNodes)
                  {
                     if (excluded.Name == node.Name)
                     {
                        found = true;
                        break;
                     }
                  }
                  if (!found)
                  {
                     // The sort-direction flag from QueryContext is passed on so Append receives
                     // the same setting used for ordering above.
                     node._377027632.Append<ItemType>(ref items, this.QueryContext._566407612, out appendResult, out success);
                     if (!success) return null;
                  }
               }
            }
            filter = null;
            scope.Predicate = null;
            combined = null;
            // Reuses __1510851633's parameter when present; otherwise creates one on first use and
            // caches it in _1860837233.
            if (this.__1510851633 != null) parameter = this.__1510851633.Parameters[0];
            else parameter = this._1860837233 ?? (this._1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
            // A failure from _147161953 returns null before either filter form is applied.
            _147161953(entry, NameFilters, parameter, out filter, out scope.Predicate, out success);
            if (!success) return null;
            if (this.__1510851633 != null)
            {
               if (filter != null)
               {
                  // Replaces filter with a new lambda over the shared parameter; the delegate side
                  // switches to MatchesBoth.
                  filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filter.Body, this.__1510851633.Body), new System.Linq.Expressions.ParameterExpression[] { parameter });
                  combined = matchesBoth ?? (matchesBoth = new System.Func<ItemType, bool>(scope.MatchesBoth));
               }
               else
               {
                  // No expression came back, so the instance's existing expression and delegate
                  // become the filter unchanged.
                  filter = this.__1510851633;
                  scope.Predicate = this.__1488656347;
               }
            }
            if (filter != null)
            {
               // Queryable sequences get the expression; others get combined when both filters
               // exist, otherwise scope.Predicate.
               if (items is System.Linq.IQueryable<ItemType>) items = ((System.Linq.IQueryable<ItemType>)items).Where(filter);
               else items = items.Where(combined ?? scope.Predicate);
            }
            // Still lazy: ordering, appends and filtering run when the caller enumerates the
            // result.
            return items;
         }
         private static System.Nullable<System.DateTime> TimestampKeyOf(ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))._1879829469;
         private static System.Nullable<System.DateTime> TimestampKeyOfCopy(ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))._1879829469;
         private bool MatchesName(FileNode d) => NameFilters.Contains(d.Name);
         internal sealed class TimestampScope
         {
            public System.Func<ItemType, bool> Predicate;
            public FileListView4.ByTimestampQuery<ItemType> Owner;

            public TimestampScope()
            {
            }

            /// <summary>
            /// Evaluates Predicate first and calls __1488656347 on the owning query only when that
            /// returns true.
            /// </summary>
            public bool MatchesBoth(ItemType d) => Predicate(d) && Owner.__1488656347(d);
         }

      }

      public partial class FilteredQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
      {
         private static System.Func<ItemType, ItemType> IdentitySelector;
         private static System.Func<ItemType, ItemType> IdentitySelectorCopy;
         /// <summary>
         /// Overrides SortKey with a fixed string, where the three classes above override
         /// SortFields instead.
         /// </summary>
         public override string SortKey { get { return "__151993544"; } }
         /// <summary>
         /// Holds FileNode objects rather than the name strings the other query classes keep.
         /// </summary>
         protected FileNode[] NameFilters = null;
         public FilteredQuery(FileNode[] names)
         {
            this.NameFilters = names;
         }
         public override IQueryCopy Clone()
         {
            // The clone shares the same FileNode array and copies ParameterExpr; no other state is
            // set here.
            return new FileListView4.FilteredQuery<ItemType>(this.NameFilters) { ParameterExpr = this.ParameterExpr };
         }
      }


   }

}
