/*
 * Builds LINQ orderings one key at a time. Each sort step turns a named member of the item type
 * into a key selector and adds it to the sequence: OrderBy when the sequence is not yet ordered,
 * ThenBy when it already is. Walking a chain through AppendChain therefore yields a multi-key
 * sort. Queryables receive the expression tree so a provider can translate it, and in-memory
 * sequences receive the compiled delegate. SortContext.CachedParameter and CachedMemberSource are
 * shared state: the overload taking a parameter expression stores its parameter, and later calls
 * of the other overload build over it. The derived classes forward their flags to FileListView10
 * bases, and each BuildChildren rebuilds a child array that depends on
 * FileSystemSyncView.IsInitialized and DisableDefaultSort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region FileBrowserViewModel
	public partial class FileBrowserViewModel
	{
		#region FileIdSort
		public partial class FileIdSort<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		{
			/// <summary>
			/// Sets only three of the flags; IsRequired keeps its prior value, which only the
			/// four-flag overload below assigns.
			/// </summary>
			public FileIdSort(Boolean isFileAttribute, Boolean isSet, Boolean isNegated)
			{
				{ IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; };
			}
			/// <summary>
			/// Whatever their names say, these parameters map by position onto IsFileAttribute,
			/// IsSet, IsRequired and IsNegated. The BuildChildren calls pass their four flags in
			/// that order, so (false,false,false,true) sets only IsNegated.
			/// </summary>
			public FileIdSort(Boolean auto_renumber, Boolean include_full_path, Boolean include_implicit_hardlink_chain_steps, Boolean exclude_sys_last_checked)
			{
				{ IsFileAttribute = auto_renumber; IsSet = include_full_path; IsRequired = include_implicit_hardlink_chain_steps; IsNegated = exclude_sys_last_checked; };
			}
			/// <summary>
			/// Returns a fresh FileIdSort built without arguments, so this instance's flags, Items
			/// and chain link are not carried over; callers that need them must set them on the
			/// copy.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.FileIdSort<ItemType>();
			}
			public override String Name
			{
				// Display name only; the sort key comes from the member named by Property.
				get { return "FileID"; }
			}
			public override String Property
			{
				// Member name handed to Expression.PropertyOrField when the key is built. Both
				// Append overloads repeat this literal instead of reading Property, so a rename
				// must change all three places.
				get { return "__390303800"; }
			}
			/// <summary>
			/// Always reads null and discards assignments; AppendChain follows NextResult, not this
			/// property, to reach the following step.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next
			{
				get { return null; }
				set { }
			}
			/// <summary>
			/// Applies this step with the default direction. Then, if the step Append reports as
			/// last has a NextResult and proceed is still true, it hands the same sequence on, so
			/// each link adds one more key. Since Append here sets last to this, the walk goes
			/// through this.NextResult; any step returning proceed false ends the chain at that
			/// point.
			/// </summary>
			public override void AppendChain<TSource>(ref IEnumerable<TSource> Enum, out Boolean proceed)
			{
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult last;
				this.Append(ref Enum, out last, out proceed);
				if (last.NextResult != null && proceed)
					last.NextResult.AppendChain(ref Enum, out proceed);
			}
			/// <summary>
			/// Passes a null direction so the overload below falls back to DefaultAscending.
			/// </summary>
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult last, out Boolean proceed)
			{
				this.Append<TSource>(ref Enum, default(Nullable<Boolean>), out last, out proceed);
			}
			/// <summary>
			/// Adds the key to Enum in place. proceed is always true and last is always this, so a
			/// chain moves on to this step's NextResult.
			/// </summary>
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, Nullable<Boolean> sortAscending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult last, out Boolean proceed)
			{
				{ proceed = true; last = this; };
				// A supplied direction wins over the default. For example, sortAscending = false
				// gives a descending key even when DefaultAscending is true.
				var ascending = sortAscending.HasValue ? sortAscending.Value : this.DefaultAscending;
				Expression<Func<TSource, System.String>> keySelector;
				ParameterExpression parameter;

				// Reuses the parameter stored by the parameter-expression overload when there is
				// one, so the lambda is built over the caller's ParameterExpression. Otherwise a
				// new parameter of ItemType named d is created.
				if (SortContext.CachedParameter == null)
				{
					parameter = Expression.Parameter(typeof(ItemType), "d");
				}
				else
				{
					parameter = SortContext.CachedParameter;
				}
				Func<TSource, System.String> compiledSelector;
				// With no cached member source the key is the member read straight from the
				// parameter. With one, the member is read from that source expression, which must
				// refer to no parameter other than the one chosen above, or Compile fails.
				if (SortContext.CachedMemberSource == null)
				{
					// PropertyOrField throws ArgumentException if the type has no member of this
					// name. The as-cast yields null unless the lambda is exactly Func<TSource,
					// String>, for example when TSource differs from ItemType or the member is not
					// a String; Compile below then throws NullReferenceException.
					keySelector = (Expression.Lambda(Expression.PropertyOrField(parameter, "__390303800"), new[] { parameter }) as Expression<Func<TSource, System.String>>);
				}
				else
				{
					keySelector = (Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__390303800"), new[] { parameter }) as System.Linq.Expressions.Expression<System.Func<TSource, System.String>>);
				}

				// Compiled on every call and never cached here. Only the two in-memory branches
				// use the delegate; the queryable branches pass the expression tree.
				compiledSelector = keySelector.Compile();
				// Queryable.OrderBy and ThenBy return queries whose Expression.Type is
				// IOrderedQueryable<TSource>, so this test detects a query already ordered by an
				// earlier step. Checking the interface alone is not enough, because sources such
				// as AsQueryable results implement IOrderedQueryable before any ordering; those
				// fall through to OrderBy. Example: FileID applied first becomes OrderBy, and
				// ContentUri applied next becomes ThenBy, so items sort by FileID and then by
				// ContentUri.
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
				{
					if (ascending)
						Enum = (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TSource>)
				{
					// OrderBy starts a new ordering, so an ordering hidden beneath a later
					// operator such as Where is superseded rather than extended.
					if (ascending)
						Enum = (Enum as IQueryable<TSource>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TSource>)
				{
					// Reached only by in-memory sequences, since queryables were handled above.
					// Enumerable.OrderBy returns IOrderedEnumerable, so a second step lands here
					// and adds a tie-breaking key with the compiled delegate.
					if (ascending)
						Enum = (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledSelector);
					else
						Enum = (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledSelector);
				}
				else
				{
					// Plain sequences such as a List start a new ordering. Sorting is deferred
					// until Enum is enumerated, and Enumerable.OrderBy is stable, so equal keys
					// keep their input order.
					if (ascending)
						Enum = Enum.OrderBy(compiledSelector);
					else
						Enum = Enum.OrderByDescending(compiledSelector);
				}
			}
			/// <summary>
			/// Caller-driven variant: the key is the member read from source, an expression already
			/// built over parameterExpr. This lets the key come from a nested object rather than
			/// from the item itself. CachedMemberSource is left as it was.
			/// </summary>
			public override void Append<TSource>(ParameterExpression parameterExpr, System.Linq.Expressions.Expression source, ref IEnumerable<TSource> Enum, Nullable<Boolean> sortAscending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult last, out Boolean proceed)
			{
				{ proceed = true; last = this; };
				var ascending = sortAscending.HasValue ? sortAscending.Value : this.DefaultAscending;
				// Stored before the key is built, so later calls of the other overload build over
				// this parameter; the cache is updated even if PropertyOrField or Compile below
				// throws.
				SortContext.CachedParameter = parameterExpr;
				// source may use no parameter other than parameterExpr, and the lambda must come
				// out as Func<TSource, String>; otherwise the as-cast gives null and Compile
				// throws.
				Expression<Func<TSource, System.String>> keySelector = (Expression.Lambda(Expression.PropertyOrField(source, "__390303800"), new[] { parameterExpr }) as Expression<Func<TSource, System.String>>);
				Func<TSource, System.String> compiledSelector = keySelector.Compile();
				// Same four-way choice as the other overload: ThenBy on an ordered query, OrderBy
				// on any other query, ThenBy on an ordered in-memory sequence, and OrderBy
				// otherwise.
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
				{
					// Secondary key for queries; the expression tree goes to the provider instead
					// of the delegate.
					if (ascending)
						Enum = (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TSource>)
				{
					if (ascending)
						Enum = (Enum as IQueryable<TSource>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TSource>)
				{
					// The in-memory secondary key uses the delegate compiled above.
					if (ascending)
						Enum = (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledSelector);
					else
						Enum = (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledSelector);
				}
				else
				{
					if (ascending)
						Enum = Enum.OrderBy(compiledSelector);
					else
						Enum = Enum.OrderByDescending(compiledSelector);
				}
			}
			/// <summary>
			/// Rebuilds Items from scratch. The list starts empty here, unlike its siblings that
			/// begin with a FileIdSort, so a FileID step gets no FileID child. When
			/// FileSystemSyncView.IsInitialized is true, fifteen typed steps and then an
			/// ExtraMenuItem are appended, giving 16 entries; otherwise there are none. Unless
			/// DisableDefaultSort is set, each entry gets DisableDefaultSort = false, and the first
			/// GroupMarker found in ColumnSource.Columns, if any, is appended. At most one is
			/// added, so 16 becomes 17.
			/// </summary>
			protected override void BuildChildren() { var items = new List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[0]); global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult item1; if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.OpenMenuItem<ItemType>(false,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.CopyMenuItem<ItemType>(false,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PasteMenuItem<ItemType>(true,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.RenameMenuItem<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.DeleteMenuItem<ItemType>(true,false,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PropertiesMenuItem<ItemType>(true,true,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.NewFolderMenuItem<ItemType>(false,false,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.NewFileMenuItem<ItemType>(false,false,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.SendToMenuItem<ItemType>(false,false,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ShareMenuItem<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.DirectoryMenuBuilder<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ComputerMenuBuilder<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ExtendedColumnSet<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PinMenuItem<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ArchivedColumnSet<ItemType>(true,true,false,true) }); if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ExtraMenuItem<ItemType>(false,false,false) }); if (!DisableDefaultSort) { { foreach(var entry in items) { item1 = entry; item1.DisableDefaultSort = false; } } if (ColumnSource != null) { foreach(var column in ColumnSource.Columns) { item1 = column; if (item1 is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) { items.Add(item1); break; } } } } Items = items.ToArray(); }
		}
		#endregion
		#region ContentUriSort
		/// <summary>
		/// Sort step with the same structure as FileIdSort but its own member literal. Chained
		/// after a FileIdSort, its key becomes the ThenBy tie-breaker among items that share a
		/// FileID.
		/// </summary>
		public class ContentUriSort<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		{
			/// <summary>
			/// Leaves every flag at its default; Clone relies on this constructor.
			/// </summary>
			public ContentUriSort() { }
			/// <summary>
			/// The three-flag form leaves IsRequired untouched.
			/// </summary>
			public ContentUriSort(Boolean isFileAttribute, Boolean isSet, Boolean isNegated)
			{
				{ IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; };
			}
			/// <summary>
			/// The four-flag form also sets IsRequired, in the order the BuildChildren calls pass
			/// their arguments.
			/// </summary>
			public ContentUriSort(Boolean isFileAttribute, Boolean isSet, Boolean isRequired, Boolean isNegated)
			{
				{ IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; };
			}
			/// <summary>
			/// The clone starts blank: this instance's flags, Items and NextResult are not copied.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ContentUriSort<ItemType>();
			}
			public override String Name
			{
				// Display name, not used when building the key.
				get { return "ContentUri"; }
			}
			public override String Property
			{
				// Literal passed to PropertyOrField; it is kept in step by hand with the copies
				// inside both Append overloads.
				get { return "__411199474"; }
			}
			/// <summary>
			/// Reads null and drops writes, as in FileIdSort; chaining goes through NextResult.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next
			{
				get { return null; }
				set { }
			}
			/// <summary>
			/// Recursive walk: each step's Append runs before the next step's, so earlier steps
			/// form the primary keys. A chain of n steps nests n calls deep.
			/// </summary>
			public override void AppendChain<TSource>(ref IEnumerable<TSource> Enum, out Boolean proceed)
			{
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult last;
				this.Append(ref Enum, out last, out proceed);
				if (last.NextResult != null && proceed)
					last.NextResult.AppendChain(ref Enum, out proceed);
			}
			/// <summary>
			/// A null direction lets DefaultAscending decide.
			/// </summary>
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult last, out Boolean proceed)
			{
				this.Append<TSource>(ref Enum, default(Nullable<Boolean>), out last, out proceed);
			}
			/// <summary>
			/// proceed and last are assigned before any work, so they are set on every path that
			/// returns normally.
			/// </summary>
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, Nullable<Boolean> sortAscending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult last, out Boolean proceed)
			{
				{ proceed = true; last = this; };
				var ascending = sortAscending.HasValue ? sortAscending.Value : this.DefaultAscending;
				Expression<Func<TSource, System.String>> keySelector;
				ParameterExpression parameter;

				// The lambda built here depends on what SortContext holds when this runs, so
				// calling the parameter-expression overload first changes the parameter used.
				if (SortContext.CachedParameter == null)
				{
					parameter = Expression.Parameter(typeof(ItemType), "d");
				}
				else
				{
					parameter = SortContext.CachedParameter;
				}
				Func<TSource, System.String> compiledSelector;
				// A cached member source redirects the key to a member of that expression instead
				// of the parameter itself; the source's type must have this member.
				if (SortContext.CachedMemberSource == null)
				{
					keySelector = (Expression.Lambda(Expression.PropertyOrField(parameter, "__411199474"), new[] { parameter }) as Expression<Func<TSource, System.String>>);
				}
				else
				{
					keySelector = (Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__411199474"), new[] { parameter }) as System.Linq.Expressions.Expression<System.Func<TSource, System.String>>);
				}

				compiledSelector = keySelector.Compile();
				// The checks run from most to least specific. Queryables are tested before
				// enumerables because every IQueryable is also an IEnumerable and would otherwise
				// be sorted in memory with the delegate.
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
				{
					if (ascending)
						Enum = (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TSource>)
				{
					if (ascending)
						Enum = (Enum as IQueryable<TSource>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TSource>)
				{
					// ThenBy keeps the earlier keys and orders only the items that tie on them.
					if (ascending)
						Enum = (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledSelector);
					else
						Enum = (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledSelector);
				}
				else
				{
					if (ascending)
						Enum = Enum.OrderBy(compiledSelector);
					else
						Enum = Enum.OrderByDescending(compiledSelector);
				}
			}
			/// <summary>
			/// Builds the key directly on source and leaves CachedMemberSource alone, but stores
			/// parameterExpr for later calls.
			/// </summary>
			public override void Append<TSource>(ParameterExpression parameterExpr, System.Linq.Expressions.Expression source, ref IEnumerable<TSource> Enum, Nullable<Boolean> sortAscending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult last, out Boolean proceed)
			{
				{ proceed = true; last = this; };
				var ascending = sortAscending.HasValue ? sortAscending.Value : this.DefaultAscending;
				SortContext.CachedParameter = parameterExpr;
				Expression<Func<TSource, System.String>> keySelector = (Expression.Lambda(Expression.PropertyOrField(source, "__411199474"), new[] { parameterExpr }) as Expression<Func<TSource, System.String>>);
				Func<TSource, System.String> compiledSelector = keySelector.Compile();
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
				{
					if (ascending)
						Enum = (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TSource>)
				{
					if (ascending)
						Enum = (Enum as IQueryable<TSource>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TSource>)
				{
					if (ascending)
						Enum = (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledSelector);
					else
						Enum = (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledSelector);
				}
				else
				{
					if (ascending)
						Enum = Enum.OrderBy(compiledSelector);
					else
						Enum = Enum.OrderByDescending(compiledSelector);
				}
			}
			/// <summary>
			/// Rebuilds Items with a FileIdSort child first. When FileSystemSyncView.IsInitialized
			/// is true, fifteen more typed steps and an ExtraMenuItem follow, for 17 entries; when
			/// it is false only the FileIdSort remains. Then, while this step's DisableDefaultSort
			/// is false, each child's flag is cleared and one GroupMarker from ColumnSource may be
			/// added.
			/// </summary>
			protected override void BuildChildren() { var items = new List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.FileIdSort<ItemType>(false,false,false,false) }); global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult item1; if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.OpenMenuItem<ItemType>(false,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.CopyMenuItem<ItemType>(false,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PasteMenuItem<ItemType>(true,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.RenameMenuItem<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.DeleteMenuItem<ItemType>(true,false,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PropertiesMenuItem<ItemType>(true,true,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.NewFolderMenuItem<ItemType>(false,false,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.NewFileMenuItem<ItemType>(false,false,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.SendToMenuItem<ItemType>(false,false,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ShareMenuItem<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.DirectoryMenuBuilder<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ComputerMenuBuilder<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ExtendedColumnSet<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PinMenuItem<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ArchivedColumnSet<ItemType>(true,true,false,true) }); if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ExtraMenuItem<ItemType>(false,false,false) }); if (!DisableDefaultSort) { { foreach(var entry in items) { item1 = entry; item1.DisableDefaultSort = false; } } if (ColumnSource != null) { foreach(var column in ColumnSource.Columns) { item1 = column; if (item1 is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) { items.Add(item1); break; } } } } Items = items.ToArray(); }
		}
		#endregion
	}
	#endregion
	#region FileBrowserViewModel
	public partial class FileBrowserViewModel
	{
		#region OpenMenuItem
		/// <summary>
		/// Derives from FileListView10.DateSort. This type adds only forwarding constructors, a
		/// CreateEmpty override and its own children list.
		/// </summary>
		public class OpenMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSort<ItemType>
		{
			public OpenMenuItem() : base() { }
			public OpenMenuItem(Boolean isFileAttribute, Boolean isSet, Boolean isNegated) : base(isFileAttribute, isSet, isNegated) { }
			/// <summary>
			/// Parameter names aside, the four flags reach the base constructor unchanged and in
			/// position.
			/// </summary>
			public OpenMenuItem(Boolean auto_renumber, Boolean include_full_path, Boolean include_implicit_hardlink_chain_steps, Boolean exclude_sys_last_checked) : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked) { }
			/// <summary>
			/// Returns a fresh OpenMenuItem, so code asking for an empty instance gets this derived
			/// type; no flags are copied.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateEmpty()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.OpenMenuItem<ItemType>();
			}
			/// <summary>
			/// Children start with a FileIdSort. When IsInitialized is true they add fourteen typed
			/// steps, which is the FileIdSort list without OpenMenuItem itself, plus an
			/// ExtraMenuItem, for 16 in all. The DisableDefaultSort step may add one GroupMarker.
			/// </summary>
			protected override void BuildChildren() { var items = new List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.FileIdSort<ItemType>(false,false,false,false) }); global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult item1; if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.CopyMenuItem<ItemType>(false,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PasteMenuItem<ItemType>(true,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.RenameMenuItem<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.DeleteMenuItem<ItemType>(true,false,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PropertiesMenuItem<ItemType>(true,true,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.NewFolderMenuItem<ItemType>(false,false,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.NewFileMenuItem<ItemType>(false,false,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.SendToMenuItem<ItemType>(false,false,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ShareMenuItem<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.DirectoryMenuBuilder<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ComputerMenuBuilder<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ExtendedColumnSet<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PinMenuItem<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ArchivedColumnSet<ItemType>(true,true,false,true) }); if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ExtraMenuItem<ItemType>(false,false,false) }); if (!DisableDefaultSort) { { foreach(var entry in items) { item1 = entry; item1.DisableDefaultSort = false; } } if (ColumnSource != null) { foreach(var column in ColumnSource.Columns) { item1 = column; if (item1 is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) { items.Add(item1); break; } } } } Items = items.ToArray(); }
		}
		#endregion
		#region CopyMenuItem
		/// <summary>
		/// Derives from FileListView10.HiddenFilter; only constructors, Clone and BuildChildren are
		/// defined here.
		/// </summary>
		public class CopyMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.HiddenFilter<ItemType>
		{
			public CopyMenuItem() : base() { }
			public CopyMenuItem(Boolean isFileAttribute, Boolean isSet, Boolean isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public CopyMenuItem(Boolean auto_renumber, Boolean include_full_path, Boolean include_implicit_hardlink_chain_steps, Boolean exclude_sys_last_checked) : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked) { }
			/// <summary>
			/// Keeps the CopyMenuItem type on copies; the flags are reset to their defaults.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.CopyMenuItem<ItemType>();
			}
			/// <summary>
			/// CopyMenuItem is left out of its own list, giving 1 + 14 + 1 = 16 entries when
			/// IsInitialized is true and 1 when it is false, plus an optional GroupMarker.
			/// </summary>
			protected override void BuildChildren() { var items = new List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.FileIdSort<ItemType>(false,false,false,false) }); global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult item1; if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.OpenMenuItem<ItemType>(false,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PasteMenuItem<ItemType>(true,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.RenameMenuItem<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.DeleteMenuItem<ItemType>(true,false,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PropertiesMenuItem<ItemType>(true,true,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.NewFolderMenuItem<ItemType>(false,false,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.NewFileMenuItem<ItemType>(false,false,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.SendToMenuItem<ItemType>(false,false,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ShareMenuItem<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.DirectoryMenuBuilder<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ComputerMenuBuilder<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ExtendedColumnSet<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PinMenuItem<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ArchivedColumnSet<ItemType>(true,true,false,true) }); if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ExtraMenuItem<ItemType>(false,false,false) }); if (!DisableDefaultSort) { { foreach(var entry in items) { item1 = entry; item1.DisableDefaultSort = false; } } if (ColumnSource != null) { foreach(var column in ColumnSource.Columns) { item1 = column; if (item1 is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) { items.Add(item1); break; } } } } Items = items.ToArray(); }
		}
		#endregion
		#region PasteMenuItem
		/// <summary>
		/// Derives from FileListView10.FolderFilter and forwards every constructor to it.
		/// </summary>
		public class PasteMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FolderFilter<ItemType>
		{
			public PasteMenuItem() : base() { }
			public PasteMenuItem(Boolean isFileAttribute, Boolean isSet, Boolean isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public PasteMenuItem(Boolean auto_renumber, Boolean include_full_path, Boolean include_implicit_hardlink_chain_steps, Boolean exclude_sys_last_checked) : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked) { }
			/// <summary>
			/// Returns a blank PasteMenuItem, keeping the derived type.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PasteMenuItem<ItemType>();
			}
			/// <summary>
			/// PasteMenuItem is omitted from its own list. Each step is created anew on every
			/// rebuild, while any appended GroupMarker is the very object taken from
			/// ColumnSource.Columns, not a copy.
			/// </summary>
			protected override void BuildChildren() { var items = new List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.FileIdSort<ItemType>(false,false,false,false) }); global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult item1; if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.OpenMenuItem<ItemType>(false,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.CopyMenuItem<ItemType>(false,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.RenameMenuItem<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.DeleteMenuItem<ItemType>(true,false,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PropertiesMenuItem<ItemType>(true,true,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.NewFolderMenuItem<ItemType>(false,false,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.NewFileMenuItem<ItemType>(false,false,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.SendToMenuItem<ItemType>(false,false,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ShareMenuItem<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.DirectoryMenuBuilder<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ComputerMenuBuilder<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ExtendedColumnSet<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PinMenuItem<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ArchivedColumnSet<ItemType>(true,true,false,true) }); if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ExtraMenuItem<ItemType>(false,false,false) }); if (!DisableDefaultSort) { { foreach(var entry in items) { item1 = entry; item1.DisableDefaultSort = false; } } if (ColumnSource != null) { foreach(var column in ColumnSource.Columns) { item1 = column; if (item1 is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) { items.Add(item1); break; } } } } Items = items.ToArray(); }
		}
		#endregion
		#region RenameMenuItem
		/// <summary>
		/// Derives from FileListView10.ExtensionSort and forwards every constructor to it.
		/// </summary>
		public class RenameMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ExtensionSort<ItemType>
		{
			public RenameMenuItem() : base() { }
			public RenameMenuItem(Boolean isFileAttribute, Boolean isSet, Boolean isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public RenameMenuItem(Boolean auto_renumber, Boolean include_full_path, Boolean include_implicit_hardlink_chain_steps, Boolean exclude_sys_last_checked) : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked) { }
			/// <summary>
			/// Returns a blank RenameMenuItem with default flags.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.RenameMenuItem<ItemType>();
			}
			/// <summary>
			/// RenameMenuItem is omitted from its own list. The loop clearing each child's
			/// DisableDefaultSort runs only while this step's own DisableDefaultSort is false, so a
			/// disabled parent leaves its children's flags as constructed.
			/// </summary>
			protected override void BuildChildren() { var items = new List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.FileIdSort<ItemType>(false,false,false,false) }); global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult item1; if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.OpenMenuItem<ItemType>(false,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.CopyMenuItem<ItemType>(false,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PasteMenuItem<ItemType>(true,false,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.DeleteMenuItem<ItemType>(true,false,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PropertiesMenuItem<ItemType>(true,true,false,true), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.NewFolderMenuItem<ItemType>(false,false,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.NewFileMenuItem<ItemType>(false,false,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.SendToMenuItem<ItemType>(false,false,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ShareMenuItem<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.DirectoryMenuBuilder<ItemType>(true,true,true,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ComputerMenuBuilder<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ExtendedColumnSet<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PinMenuItem<ItemType>(true,true,false,false), new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ArchivedColumnSet<ItemType>(true,true,false,true) }); if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] { new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ExtraMenuItem<ItemType>(false,false,false) }); if (!DisableDefaultSort) { { foreach(var entry in items) { item1 = entry; item1.DisableDefaultSort = false; } } if (ColumnSource != null) { foreach(var column in ColumnSource.Columns) { item1 = column; if (item1 is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) { items.Add(item1); break; } } } } Items = items.ToArray(); }
		}
		#endregion
		#region ShellDbRootMenu
		public partial class ShellDbRootMenu<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.SortChain<ItemType>
		{
			/// <summary>
			/// Chain step derived from FileListView10.SortChain. It adds only forwarding
			/// constructors and Clone, so its sorting and children come from the base.
			/// </summary>
			public ShellDbRootMenu() : base() { }
			public ShellDbRootMenu(Boolean isFileAttribute, Boolean isSet, Boolean isNegated) : base(isFileAttribute, isSet, isNegated) { }
			/// <summary>
			/// The flags pass through in the order IsFileAttribute, IsSet, IsRequired, IsNegated.
			/// </summary>
			public ShellDbRootMenu(Boolean isFileAttribute, Boolean isSet, Boolean isRequired, Boolean isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			/// <summary>
			/// Returns a fresh ShellDbRootMenu with default flags, keeping the derived type.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ShellDbRootMenu<ItemType>();
			}
		}
		#endregion
	}
	#endregion
}
