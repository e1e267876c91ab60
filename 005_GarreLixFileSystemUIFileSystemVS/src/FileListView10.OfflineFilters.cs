/*
 * Defines sort nodes nested in FileListView10, each of which orders a sequence by one
 * nullable-boolean member whose name is the string its Property returns. Each node chooses between
 * LINQ's queryable and in-memory operators, and between starting a new ordering (OrderBy) and
 * extending one already applied (ThenBy), so nodes can be stacked into a multi-key sort.
 * AppendContinously follows the NextNode links and applies each node in turn to the same ref
 * sequence. The parameter and member source for the key lambda are shared through SortContext: the
 * overload that takes them explicitly stores the parameter there, and the shorter overloads reuse
 * whatever is cached. BuildItems fills Items with a fixed list of other nodes, optionally extended
 * by a sync-view node and a group marker taken from ColumnSource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Provides querying support for files and catalogs from an IOrderedEnumerable source.
    /// </summary>
    public partial class FileListView10 : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Sorts the elements of a sequence in ascending or descending order according to a boolean key. If ascending is true, it's ascending. 
        /// </summary>
        public partial class NotContentIndexedFilter<ItemType> : AppendResult
        {
            /// <summary>
            /// Returns a fixed label; the key lambdas below never read it, they use the member
            /// named by Property.
            /// </summary>
            public override string Name
            {
                get { return "IsNotContentIndexed"; }
            }

            /// <summary>
            /// Member name handed to Expression.PropertyOrField when the key lambda is built; the
            /// item type, or the cached member source, must expose a member with exactly this name,
            /// or building the lambda throws an ArgumentException. The Append methods repeat this
            /// literal rather than reading the property, so both places have to change together.
            /// </summary>
            public override string Property
            {
                get { return "__208263238"; }
            }

            /// <summary>
            /// Always reads as null and drops assignments; links between nodes go through NextNode
            /// instead, which is what AppendContinously follows.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                // Don't allow setting the next item of a next item by this interface.
                set { }
            }

            /// <summary>
            /// Returns continous filter expression from base carrier. The navigation is independent of any filter attributes. 
            /// </summary>
            public override void AppendContinously<TType>(ref IEnumerable<TType> Enum, out bool success)
            {
                // Applies this node first and then passes the already reordered sequence on, so
                // the first node of a chain becomes the primary key and each later node adds one
                // ThenBy level behind it.
                AppendResult current;
                this.Append(ref Enum, out current, out success);
                // Append reports this node as current, so this tests the node's own NextNode; this
                // class's Append always sets success to true, so only a null NextNode ends the
                // recursion, and a chain must end in a null link.
                if (current.NextNode != null)
                    if (success)
                        current.NextNode.AppendContinously(ref Enum, out success);
            }

            /// <summary>
            /// Returns filter expression from base carrier using configured filter attributes.
            /// </summary>
            public override void Append<TType>(ref IEnumerable<TType> Enum, out AppendResult Current, out bool success)
            {
                // Passing null for ascending leaves the direction to DefaultAscending.
                Append(ref Enum, null, out Current, out success);

            }

            /// <summary>
            /// Returns filter expression from base carrier using configured filter attributes. Sets the sort order explicitly.
            /// </summary>
            public override void Append<TType>(ref IEnumerable<TType> Enum, bool? ascending, out AppendResult Current, out bool success)
            {
                // success is set before any work and never cleared, so a failure while building or
                // applying the key shows up as an exception, not as success being false.
                success = true;
                Current = this;
                // A null ascending falls back to DefaultAscending; e.g. ascending null with
                // DefaultAscending false gives append false, and the descending operator is chosen
                // below.
                bool append = ascending ?? DefaultAscending;
                ParameterExpression exp;
                // Reusing the cached parameter keeps every key lambda of one sort on the same
                // ParameterExpression; a new one named d, typed as ItemType, is made only when
                // nothing is cached, and it is not stored back.
                if (SortContext.CachedParameter == null)
                    exp = Expression.Parameter(typeof(ItemType), "d");
                else
                    exp = SortContext.CachedParameter;
                // The untyped Expression.Lambda produces Func<ItemType, member type>, so the as
                // cast gives a usable expression only when TType is ItemType and the member is
                // bool?; in any other case keyExpression is null and Compile below throws a
                // NullReferenceException.
                Expression<Func<TType, bool?>> keyExpression;
                // With a cached member source the member is read from that expression, yet the
                // lambda still declares exp as its parameter, so the cached source has to be built
                // on that same parameter.
                if (SortContext.CachedMemberSource == null)
                    keyExpression = Expression.Lambda(Expression.PropertyOrField(exp, "__208263238"), exp) as Expression<Func<TType, bool?>>;
                else
                    keyExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__208263238"), exp) as Expression<Func<TType, bool?>>;
                // The compiled delegate serves the IEnumerable branches; the queryable branches
                // pass the expression tree so the query provider can translate it.
                var keySelector = keyExpression.Compile();
                // A query made with AsQueryable already implements IOrderedQueryable before any
                // ordering, so the interface test alone cannot tell; only after OrderBy or ThenBy
                // does the query's Expression have the static type IOrderedQueryable<TType>, and
                // only then is this key added behind the earlier ones.
                if (Enum is IOrderedQueryable<TType> && (Enum as IQueryable<TType>).Expression.Type == typeof(IOrderedQueryable<TType>))
                {
                    // Extending keeps the earlier keys: a query ordered by some column becomes
                    // that column first and then this flag, ascending or descending by append.
                    if (append == true)
                        Enum = (Enum as IOrderedQueryable<TType>).ThenBy(keyExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<TType>).ThenByDescending(keyExpression);
                }
                else
                if (Enum is IQueryable<TType>)
                {
                    // A query with no ordering yet gets this flag as its primary key.
                    if (append == true)
                        Enum = (Enum as IQueryable<TType>).OrderBy(keyExpression);
                    else
                        Enum = (Enum as IQueryable<TType>).OrderByDescending(keyExpression);
                }
                else
                    if (Enum is IOrderedEnumerable<TType>)
                {
                    // A sequence sorted in memory by OrderBy or ThenBy implements
                    // IOrderedEnumerable, so the compiled key becomes a secondary key and the
                    // earlier order still decides first.
                    if (append == true)
                        Enum = (Enum as IOrderedEnumerable<TType>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TType>).ThenByDescending(keySelector);
                }
                else
                {

                    // Any other sequence starts a fresh ordering. With bool? keys the default
                    // comparer places null first, then false, then true; the descending form
                    // reverses it, e.g. keys true, null, false come out as true, false, null.
                    if (append == true)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

                }
            }

            /// <summary>
            /// Returns filter expression from base carrier using configured filter attributes. Sets the sort order explicitly.
            /// </summary>
            public override void Append<TType>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TType> Enum, bool? ascending, out AppendResult Current, out bool success)
            {
                // Same contract as the overload above: success starts true and this node is
                // reported as current.
                success = true;
                Current = this;
                // Direction follows the same rule: an explicit ascending wins, null defers to
                // DefaultAscending.
                bool append = ascending ?? DefaultAscending;
                // Storing the caller's parameter lets later calls of the shorter overloads build
                // lambdas on it; CachedMemberSource is not written here, so those calls still read
                // from whatever source was cached before.
                SortContext.CachedParameter = parameter;
                // memberSource is used directly, without the cached fallback; it must be built on
                // parameter, and the as cast succeeds only for a bool? member on TType, otherwise
                // keyExpression is null and Compile throws.
                var keyExpression = (Expression.Lambda(Expression.PropertyOrField(memberSource, "__208263238"), parameter)) as Expression<Func<TType, bool?>>;
                var keySelector = keyExpression.Compile();
                // Same four-way choice as above: an ordered query is extended, a plain query is
                // ordered, an ordered in-memory sequence is extended, anything else is ordered.
                if (Enum is IOrderedQueryable<TType> && (Enum as IQueryable<TType>).Expression.Type == typeof(IOrderedQueryable<TType>))
                {
                    // ThenBy keeps the keys the query already carries and adds this one last.
                    if (append == true)
                        Enum = (Enum as IOrderedQueryable<TType>).ThenBy(keyExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<TType>).ThenByDescending(keyExpression);
                }
                else
                if (Enum is IQueryable<TType>)
                {
                    // No earlier ordering exists here, so this flag becomes the first key.
                    if (append == true)
                        Enum = (Enum as IQueryable<TType>).OrderBy(keyExpression);
                    else
                        Enum = (Enum as IQueryable<TType>).OrderByDescending(keyExpression);
                }
                else
                    if (Enum is IOrderedEnumerable<TType>)
                {
                    // In memory the compiled delegate is used, and the earlier OrderBy keys still
                    // take precedence.
                    if (append == true)
                        Enum = (Enum as IOrderedEnumerable<TType>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TType>).ThenByDescending(keySelector);
                }
                else
                {

                    // Fallback for plain sequences: null sorts before false, false before true
                    // when ascending.
                    if (append == true)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

                }
            }

            /// <summary>
            /// Rebuilds Items from scratch on each call: sixteen fixed nodes in a set order, then
            /// optional extras; the list order is kept in the final array.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> list;

                list = null;
                AppendResult item = null;
                // Each node receives its booleans positionally through its constructor; their
                // order in this list is their order in Items.
                list = new List<AppendResult>(new AppendResult[]
                {
                    new FileListView10.BasicFilter<ItemType>(false, false, false, false),
                    new FileListView10.DateSort<ItemType>(false, false, false, true),
                    new FileListView10.HiddenFilter<ItemType>(false, false, false, true),
                    new FileListView10.FolderFilter<ItemType>(true, false, false, true),
                    new FileListView10.ExtensionSort<ItemType>(true, true, true, false),
                    new FileListView10.ArchiveFilter2<ItemType>(true, false, false, false),
                    new FileListView10.CreateTimeSort<ItemType>(true, true, false, true),
                    new FileListView10.FileExistsFilter<ItemType>(false, false, true, false),
                    new FileListView10.CreatedSort<ItemType>(false, false, true, false),
                    new FileListView10.AccessedSort<ItemType>(false, false, false, false),
                    new FileListView10.AttributeSort<ItemType>(true, true, true, false),
                    new FileListView10.EncryptedSort<ItemType>(true, true, true, false),
                    new FileListView10.DateSortRule<ItemType>(true, true, false, false),
                    new FileListView10.CompressedFilter<ItemType>(true, true, false, false),
                    new FileListView10.ChecksumSort<ItemType>(true, true, false, false),
                    new FileListView10.LastWriteRule<ItemType>(true, true, false, true),
                });
                // ArchiveSort is appended only when FileSystemSyncView reports it is initialized,
                // giving seventeen entries instead of sixteen.
                if (FileSystemSyncView.IsInitialized)
                {
                    list.AddRange(new AppendResult[]
                    {
                        new FileListView10.ArchiveSort<ItemType>(false, false, false),
                    });
                }
                // When this node disables default sorting, neither the per-entry reset nor the
                // group marker is applied, and Items holds only the fixed nodes.
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on every entry, overriding whatever value each one
                    // held.
                    foreach (AppendResult entry in list)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // Only the first GroupMarker in ColumnSource.Columns is taken, because the
                    // break ends the scan; with the sync view initialized this yields eighteen
                    // items, otherwise seventeen.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult entry in ColumnSource.Columns)
                        {
                            item = entry;
                            if (item is GroupMarker)
                            {
                                list.Add(item);
                                break;
                            }
                        }
                    }
                }
                // ToArray hands Items a new array, so each call replaces the previous set instead
                // of adding to it.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Sorts the elements of a sequence in ascending or descending order according to a boolean key. If ascending is true, it's ascending. 
        /// </summary>
        public class OfflineFilter<ItemType> : AppendResult
        {
            /// <summary>
            /// Parameterless form used by CreateInstance; it assigns none of the flags.
            /// </summary>
            public OfflineFilter()
            {
            }

            /// <summary>
            /// Three-flag form: IsRequired is left as it was.
            /// </summary>
            public OfflineFilter(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Sets all four flags in the order isFileAttribute, isSet, isRequired, isNegated,
            /// which is the positional order callers must follow.
            /// </summary>
            public OfflineFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Creates a new instance of its own kind.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                // Returns a fresh node made with the parameterless constructor, so this node's
                // flags are not passed on to the copy.
                return new OfflineFilter<ItemType>();
            }

            public override string Name
            {
                // Fixed label only; the member actually read comes from Property.
                get { return "IsOffline"; }
            }

            public override string Property
            {
                // Member name the key lambdas read via Expression.PropertyOrField; the Append
                // methods repeat this literal, so a rename must be made in all of them.
                get { return "_575200213"; }
            }

            public override AppendResult Next
            {
                // Reads as null and ignores writes; chaining uses NextNode.
                get { return null; }
                // Don't allow setting the next item of a next item by this interface.
                set { }
            }

            /// <summary>
            /// Returns continous filter expression from base carrier. The navigation is independent of any filter attributes. 
            /// </summary>
            public override void AppendContinously<TType>(ref IEnumerable<TType> Enum, out bool success)
            {
                // Applies this node and then recurses into NextNode with the reordered sequence,
                // so nodes earlier in the chain sort first.
                AppendResult current;
                this.Append(ref Enum, out current, out success);
                // Append always reports this node with success true, so the walk ends only where
                // NextNode is null.
                if (current.NextNode != null)
                    if (success)
                        current.NextNode.AppendContinously(ref Enum, out success);
            }

            /// <summary>
            /// Returns filter expression from base carrier using configured filter attributes.
            /// </summary>
            public override void Append<TType>(ref IEnumerable<TType> Enum, out AppendResult Current, out bool success)
            {
                // A null direction means DefaultAscending decides.
                Append(ref Enum, null, out Current, out success);

            }

            /// <summary>
            /// Returns filter expression from base carrier using configured filter attributes. Sets the sort order explicitly.
            /// </summary>
            public override void Append<TType>(ref IEnumerable<TType> Enum, bool? ascending, out AppendResult Current, out bool success)
            {
                // success is never set to false here; errors while building the key surface as
                // exceptions.
                success = true;
                Current = this;
                // e.g. ascending true gives append true whatever DefaultAscending holds; only null
                // consults the default.
                bool append = ascending ?? DefaultAscending;
                ParameterExpression exp;
                // Shares the cached parameter when one exists so all keys of a sort use one
                // ParameterExpression; otherwise a local one named d of type ItemType is made and
                // not cached.
                if (SortContext.CachedParameter == null)
                    exp = Expression.Parameter(typeof(ItemType), "d");
                else
                    exp = SortContext.CachedParameter;
                // The as cast yields null unless TType is ItemType and the member type is bool?,
                // in which case Compile below throws.
                Expression<Func<TType, bool?>> keyExpression;
                // A cached member source replaces the bare parameter as the object the member is
                // read from; it must be built on exp.
                if (SortContext.CachedMemberSource == null)
                    keyExpression = Expression.Lambda(Expression.PropertyOrField(exp, "_575200213"), exp) as Expression<Func<TType, bool?>>;
                else
                    keyExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_575200213"), exp) as Expression<Func<TType, bool?>>;
                // Delegate form for the in-memory branches; the queryable branches use the
                // expression tree.
                var keySelector = keyExpression.Compile();
                // Only a query whose Expression is statically typed IOrderedQueryable has been
                // ordered already; a bare AsQueryable source implements the interface too, so the
                // type check is what separates the two.
                if (Enum is IOrderedQueryable<TType> && (Enum as IQueryable<TType>).Expression.Type == typeof(IOrderedQueryable<TType>))
                {
                    // Adds this flag as a further key behind the existing ones.
                    if (append == true)
                        Enum = (Enum as IOrderedQueryable<TType>).ThenBy(keyExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<TType>).ThenByDescending(keyExpression);
                }
                else
                if (Enum is IQueryable<TType>)
                {
                    // Makes this flag the primary key of an unordered query.
                    if (append == true)
                        Enum = (Enum as IQueryable<TType>).OrderBy(keyExpression);
                    else
                        Enum = (Enum as IQueryable<TType>).OrderByDescending(keyExpression);
                }
                else
                    if (Enum is IOrderedEnumerable<TType>)
                {
                    // Extends an in-memory ordering with the compiled key.
                    if (append == true)
                        Enum = (Enum as IOrderedEnumerable<TType>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TType>).ThenByDescending(keySelector);
                }
                else
                {

                    // Starts a new in-memory ordering; ascending bool? keys run null, false, true.
                    if (append == true)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

                }
            }

            /// <summary>
            /// Returns filter expression from base carrier using configured filter attributes. Sets the sort order explicitly.
            /// </summary>
            public override void Append<TType>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TType> Enum, bool? ascending, out AppendResult Current, out bool success)
            {
                // Same success and Current contract as the shorter overloads.
                success = true;
                Current = this;
                bool append = ascending ?? DefaultAscending;
                // Later calls of the shorter overloads pick this parameter up; the cached member
                // source is left unchanged.
                SortContext.CachedParameter = parameter;
                // Reads the member from the caller's memberSource, which must be based on
                // parameter; a non-bool? member or a TType other than ItemType makes the cast give
                // null.
                var keyExpression = (Expression.Lambda(Expression.PropertyOrField(memberSource, "_575200213"), parameter)) as Expression<Func<TType, bool?>>;
                var keySelector = keyExpression.Compile();
                // Same choice as in the other overload between extending and starting an ordering,
                // for queries and for in-memory sequences.
                if (Enum is IOrderedQueryable<TType> && (Enum as IQueryable<TType>).Expression.Type == typeof(IOrderedQueryable<TType>))
                {
                    // Keeps earlier query keys ahead of this one.
                    if (append == true)
                        Enum = (Enum as IOrderedQueryable<TType>).ThenBy(keyExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<TType>).ThenByDescending(keyExpression);
                }
                else
                if (Enum is IQueryable<TType>)
                {
                    // First key of an unordered query.
                    if (append == true)
                        Enum = (Enum as IQueryable<TType>).OrderBy(keyExpression);
                    else
                        Enum = (Enum as IQueryable<TType>).OrderByDescending(keyExpression);
                }
                else
                    if (Enum is IOrderedEnumerable<TType>)
                {
                    // Secondary in-memory key using the compiled delegate.
                    if (append == true)
                        Enum = (Enum as IOrderedEnumerable<TType>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TType>).ThenByDescending(keySelector);
                }
                else
                {

                    // Fresh in-memory ordering on this flag alone.
                    if (append == true)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

                }
            }

            /// <summary>
            /// Builds the same sixteen fixed nodes as NotContentIndexedFilter, in the same order,
            /// with the same optional additions.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> list;

                list = null;
                AppendResult item = null;
                list = new List<AppendResult>(new AppendResult[]
                {
                    new FileListView10.BasicFilter<ItemType>(false, false, false, false),
                    new FileListView10.DateSort<ItemType>(false, false, false, true),
                    new FileListView10.HiddenFilter<ItemType>(false, false, false, true),
                    new FileListView10.FolderFilter<ItemType>(true, false, false, true),
                    new FileListView10.ExtensionSort<ItemType>(true, true, true, false),
                    new FileListView10.ArchiveFilter2<ItemType>(true, false, false, false),
                    new FileListView10.CreateTimeSort<ItemType>(true, true, false, true),
                    new FileListView10.FileExistsFilter<ItemType>(false, false, true, false),
                    new FileListView10.CreatedSort<ItemType>(false, false, true, false),
                    new FileListView10.AccessedSort<ItemType>(false, false, false, false),
                    new FileListView10.AttributeSort<ItemType>(true, true, true, false),
                    new FileListView10.EncryptedSort<ItemType>(true, true, true, false),
                    new FileListView10.DateSortRule<ItemType>(true, true, false, false),
                    new FileListView10.CompressedFilter<ItemType>(true, true, false, false),
                    new FileListView10.ChecksumSort<ItemType>(true, true, false, false),
                    new FileListView10.LastWriteRule<ItemType>(true, true, false, true),
                });
                // Adds ArchiveSort only while the sync view is initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    list.AddRange(new AppendResult[]
                    {
                        new FileListView10.ArchiveSort<ItemType>(false, false, false),
                    });
                }
                // Skipped entirely when this node disables default sorting, leaving the fixed
                // nodes without the reset and without a group marker.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult entry in list)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Scans the columns for a GroupMarker and stops at the first one found, so
                        // at most one is appended.
                        foreach (AppendResult entry in ColumnSource.Columns)
                        {
                            item = entry;
                            if (item is GroupMarker)
                            {
                                list.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced by a new array built from the list.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Sorts the elements of a sequence in ascending or descending order according to a boolean key. If ascending is true, it's ascending. 
        /// </summary>
        public class ReparsePointFilter<ItemType> : AppendResult
        {
            /// <summary>
            /// Used by CreateInstance; no flags are assigned.
            /// </summary>
            public ReparsePointFilter()
            {
            }

            /// <summary>
            /// IsRequired is not assigned by this form.
            /// </summary>
            public ReparsePointFilter(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Four flags in positional order isFileAttribute, isSet, isRequired, isNegated.
            /// </summary>
            public ReparsePointFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Creates a new instance of its own kind.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                // New node without this node's flag values.
                return new ReparsePointFilter<ItemType>();
            }

            public override string Name
            {
                // Fixed label; sorting reads the member named by Property instead.
                get { return "IsReparsePoint"; }
            }

            public override string Property
            {
                // Member name used by every key lambda in this class; the Append methods repeat
                // the literal.
                get { return "_685334087"; }
            }

            public override AppendResult Next
            {
                // Always null, writes discarded; NextNode carries the chain.
                get { return null; }
                // Don't allow setting the next item of a next item by this interface.
                set { }
            }

            /// <summary>
            /// Returns continous filter expression from base carrier. The navigation is independent of any filter attributes. 
            /// </summary>
            public override void AppendContinously<TType>(ref IEnumerable<TType> Enum, out bool success)
            {
                // This node's key is applied before those of any later nodes, so it outranks them.
                AppendResult current;
                this.Append(ref Enum, out current, out success);
                // Recursion stops at the first null NextNode, since success stays true here.
                if (current.NextNode != null)
                    if (success)
                        current.NextNode.AppendContinously(ref Enum, out success);
            }

            /// <summary>
            /// Returns filter expression from base carrier using configured filter attributes.
            /// </summary>
            public override void Append<TType>(ref IEnumerable<TType> Enum, out AppendResult Current, out bool success)
            {
                // Null defers the direction to DefaultAscending.
                Append(ref Enum, null, out Current, out success);

            }

            /// <summary>
            /// Returns filter expression from base carrier using configured filter attributes. Sets the sort order explicitly.
            /// </summary>
            public override void Append<TType>(ref IEnumerable<TType> Enum, bool? ascending, out AppendResult Current, out bool success)
            {
                // success is not changed after this; failures arrive as exceptions.
                success = true;
                Current = this;
                bool append = ascending ?? DefaultAscending;
                ParameterExpression exp;
                // A cached parameter is reused so that all keys share one lambda parameter;
                // otherwise a new d parameter is made locally.
                if (SortContext.CachedParameter == null)
                    exp = Expression.Parameter(typeof(ItemType), "d");
                else
                    exp = SortContext.CachedParameter;
                // Null after the as cast unless the member is bool? and TType is ItemType.
                Expression<Func<TType, bool?>> keyExpression;
                // A cached member source, when present, is the object the member is read from.
                if (SortContext.CachedMemberSource == null)
                    keyExpression = Expression.Lambda(Expression.PropertyOrField(exp, "_685334087"), exp) as Expression<Func<TType, bool?>>;
                else
                    keyExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_685334087"), exp) as Expression<Func<TType, bool?>>;
                var keySelector = keyExpression.Compile();
                // The static type of the query's Expression tells whether an ordering already
                // exists.
                if (Enum is IOrderedQueryable<TType> && (Enum as IQueryable<TType>).Expression.Type == typeof(IOrderedQueryable<TType>))
                {
                    // Appends this key behind those the query already carries.
                    if (append == true)
                        Enum = (Enum as IOrderedQueryable<TType>).ThenBy(keyExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<TType>).ThenByDescending(keyExpression);
                }
                else
                if (Enum is IQueryable<TType>)
                {
                    // Unordered query: this becomes the first key.
                    if (append == true)
                        Enum = (Enum as IQueryable<TType>).OrderBy(keyExpression);
                    else
                        Enum = (Enum as IQueryable<TType>).OrderByDescending(keyExpression);
                }
                else
                    if (Enum is IOrderedEnumerable<TType>)
                {
                    // Extends an in-memory ordering.
                    if (append == true)
                        Enum = (Enum as IOrderedEnumerable<TType>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TType>).ThenByDescending(keySelector);
                }
                else
                {

                    // New in-memory ordering; descending puts true first and null last.
                    if (append == true)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

                }
            }

            /// <summary>
            /// Returns filter expression from base carrier using configured filter attributes. Sets the sort order explicitly.
            /// </summary>
            public override void Append<TType>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TType> Enum, bool? ascending, out AppendResult Current, out bool success)
            {
                // Reports success and this node as current, as the other overloads do.
                success = true;
                Current = this;
                bool append = ascending ?? DefaultAscending;
                // Caches the caller's parameter for the shorter overloads; the member source cache
                // is untouched.
                SortContext.CachedParameter = parameter;
                // memberSource must be an expression over parameter exposing this member as bool?.
                var keyExpression = (Expression.Lambda(Expression.PropertyOrField(memberSource, "_685334087"), parameter)) as Expression<Func<TType, bool?>>;
                var keySelector = keyExpression.Compile();
                // Extends existing orderings and starts new ones, as in the overload above.
                if (Enum is IOrderedQueryable<TType> && (Enum as IQueryable<TType>).Expression.Type == typeof(IOrderedQueryable<TType>))
                {
                    // Secondary query key.
                    if (append == true)
                        Enum = (Enum as IOrderedQueryable<TType>).ThenBy(keyExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<TType>).ThenByDescending(keyExpression);
                }
                else
                if (Enum is IQueryable<TType>)
                {
                    // Primary query key.
                    if (append == true)
                        Enum = (Enum as IQueryable<TType>).OrderBy(keyExpression);
                    else
                        Enum = (Enum as IQueryable<TType>).OrderByDescending(keyExpression);
                }
                else
                    if (Enum is IOrderedEnumerable<TType>)
                {
                    // Secondary in-memory key.
                    if (append == true)
                        Enum = (Enum as IOrderedEnumerable<TType>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TType>).ThenByDescending(keySelector);
                }
                else
                {

                    // Primary in-memory key.
                    if (append == true)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

                }
            }

            /// <summary>
            /// Same fixed node list and optional additions as the other filters.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> list;

                list = null;
                AppendResult item = null;
                list = new List<AppendResult>(new AppendResult[]
                {
                    new FileListView10.BasicFilter<ItemType>(false, false, false, false),
                    new FileListView10.DateSort<ItemType>(false, false, false, true),
                    new FileListView10.HiddenFilter<ItemType>(false, false, false, true),
                    new FileListView10.FolderFilter<ItemType>(true, false, false, true),
                    new FileListView10.ExtensionSort<ItemType>(true, true, true, false),
                    new FileListView10.ArchiveFilter2<ItemType>(true, false, false, false),
                    new FileListView10.CreateTimeSort<ItemType>(true, true, false, true),
                    new FileListView10.FileExistsFilter<ItemType>(false, false, true, false),
                    new FileListView10.CreatedSort<ItemType>(false, false, true, false),
                    new FileListView10.AccessedSort<ItemType>(false, false, false, false),
                    new FileListView10.AttributeSort<ItemType>(true, true, true, false),
                    new FileListView10.EncryptedSort<ItemType>(true, true, true, false),
                    new FileListView10.DateSortRule<ItemType>(true, true, false, false),
                    new FileListView10.CompressedFilter<ItemType>(true, true, false, false),
                    new FileListView10.ChecksumSort<ItemType>(true, true, false, false),
                    new FileListView10.LastWriteRule<ItemType>(true, true, false, true),
                });
                // ArchiveSort joins only when the sync view is initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    list.AddRange(new AppendResult[]
                    {
                        new FileListView10.ArchiveSort<ItemType>(false, false, false),
                    });
                }
                // The reset and the group marker depend on default sorting not being disabled
                // here.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult entry in list)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Takes at most the first GroupMarker in the columns.
                        foreach (AppendResult entry in ColumnSource.Columns)
                        {
                            item = entry;
                            if (item is GroupMarker)
                            {
                                list.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items gets a new array on every call.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Sorts the elements of a sequence in ascending or descending order according to a boolean key. If ascending is true, it's ascending. 
        /// </summary>
        public partial class ColumnSortChain<ItemType> : AppendResult
        {
            /// <summary>
            /// Used by CreateInstance; leaves every flag unassigned.
            /// </summary>
            public ColumnSortChain()
            {
            }

            /// <summary>
            /// IsRequired stays unassigned in this form.
            /// </summary>
            public ColumnSortChain(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Sets all four flags positionally: isFileAttribute, isSet, isRequired, isNegated.
            /// </summary>
            public ColumnSortChain(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Creates a new instance of its own kind.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                // Fresh instance; flags of this node are not carried over.
                return new ColumnSortChain<ItemType>();
            }

            public override string Name
            {
                // Fixed label returned as is; the member read when sorting is named by Property.
                get { return "IsSparseFile"; }
            }

            public override string Property
            {
                // Member name that the sort key is built from for this node.
                get { return "_258222084"; }
            }

            public override AppendResult Next
            {
                // Null on read, writes ignored; the chain runs through NextNode.
                get { return null; }
                // Don't allow setting the next item of a next item by this interface.
                set { }
            }

            /// <summary>
            /// Returns continous filter expression from base carrier. The navigation is independent of any filter attributes. 
            /// </summary>
            public override void AppendContinously<TType>(ref IEnumerable<TType> Enum, out bool success)
            {
                // Applies this node's key first, then passes the result to NextNode, so earlier
                // nodes rank above later ones.
                AppendResult current;
                this.Append(ref Enum, out current, out success);
                // The walk continues only while a next node exists and the previous step reported
                // success.
                if (current.NextNode != null)
                    if (success)
                        current.NextNode.AppendContinously(ref Enum, out success);
            }

            /// <summary>
            /// Returns filter expression from base carrier using configured filter attributes.
            /// </summary>
            public override void Append<TType>(ref IEnumerable<TType> Enum, out AppendResult Current, out bool success)
            {
                // Forwards with a null direction, so DefaultAscending decides the order.
                Append(ref Enum, null, out Current, out success);

            }
        }
    }
}
