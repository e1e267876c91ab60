/*
 * Defines sort rules for the file library view model. Each nested rule orders a sequence by one
 * member of the item: Label, Size, Path2 or IsSelected. A rule picks ThenBy when the sequence is
 * already ordered and OrderBy when it is not, passing an expression tree to IQueryable sources and
 * a compiled delegate to IEnumerable ones. Traverse applies one rule, then hands the reassigned
 * sequence to its Successor, which chains rules into a multi-key sort. Rules share
 * SortContext.CachedParameter and CachedMemberSource, which one Append overload writes and the
 * other reads. Build fills Items with sibling rules and, optionally, a GroupMarker taken from
 * ColumnSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
 {
	public partial class FileLibraryViewModel : System.Windows.DependencyObject, IPagedDocument
	 {

		public partial class ApplicationIdFieldRule<ItemType> : AppendResult
		 {
			/// <summary>
			/// Sorts Enum by the item's Label. The key selector is built on SortContext's cached
			/// parameter and member source when these are set, so the key is read through the same
			/// path that earlier rules used. result is always this and proceed is always true, so
			/// Traverse carries on to any Successor.
			/// </summary>
			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool proceed)
			 {
				proceed = true;
				result = this;
				// A null ascending falls back to DefaultAscending; true or false overrides it for
				// this call only.
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				Expression<Func<T, string>> e;
				ParameterExpression f;
				// Reusing CachedParameter keeps this lambda's parameter the same object that
				// CachedMemberSource was built on. A fresh parameter is typed as ItemType.
				if (SortContext.CachedParameter == null) f = Expression.Parameter(typeof(ItemType), "d"); else f = SortContext.CachedParameter;
				// The as-cast yields null unless T is ItemType and Label is declared exactly as
				// string. A null e makes the Compile call below throw NullReferenceException.
				if (SortContext.CachedMemberSource == null) e = Expression.Lambda(Expression.PropertyOrField(f, "Label"), f) as Expression<Func<T, string>>; else e = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "Label"), f) as Expression<Func<T, string>>;
				// The compiled delegate is used only by the IEnumerable branches. The queryable
				// branches pass e so a query provider can translate it.
				Func<T, string> o = e.Compile();
				// Checking Expression.Type, not just the interface, matters because some
				// queryables implement IOrderedQueryable without having been ordered;
				// AsQueryable's EnumerableQuery is one. ThenBy is only valid after an
				// OrderBy-style call, whose expression has type IOrderedQueryable<T>.
				if (Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>))
				 {
					// ThenBy keeps the earlier keys primary. For example, rows already ordered by
					// Size stay grouped by Size, and Label only breaks ties within each group.
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<T>)
				 {
					// A queryable with no ordering yet starts a new one, so Label becomes the
					// primary key.
					if (d) Enum = (Enum as System.Linq.IQueryable<T>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<T>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<T>)
				 {
					// An IOrderedEnumerable from an earlier OrderBy keeps its keys and gets Label
					// as the next tie-breaker.
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(o); else Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(o);
				} else
				 {
					// On a plain sequence Label becomes the primary key. Enumerable.OrderBy is
					// stable, so items with equal labels keep their input order.
					if (d) Enum = Enum.OrderBy(o); else Enum = Enum.OrderByDescending(o);
				}
			}
			/// <summary>
			/// Overload for callers that supply the lambda parameter and the root of the member
			/// access. It stores ParameterExpr in SortContext.CachedParameter, where the other
			/// overload picks it up. It leaves CachedMemberSource unchanged.
			/// </summary>
			public override void Append<T>(ParameterExpression ParameterExpr, Expression memberSource, ref System.Collections.Generic.IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool proceed)
			 {
				proceed = true;
				result = this;
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				// memberSource must be built from ParameterExpr, for example the parameter itself
				// or a member chain off it, because the lambda declares only ParameterExpr. The
				// same null-cast rule as above applies when T or Label's type does not match.
				Expression<Func<T, string>> e = Expression.Lambda(Expression.PropertyOrField(memberSource, "Label"), ParameterExpr) as Expression<Func<T, string>>;
				Func<T, string> f = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>))
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IQueryable<T>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<T>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(f); else Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(f);
				} else
				 {
					if (d) Enum = Enum.OrderBy(f); else Enum = Enum.OrderByDescending(f);
				}
			}
			/// <summary>
			/// Rebuilds Items as the set of sibling rules. The list always starts with the four
			/// fixed rules, gets two more when FileSystemSyncView is initialized, and ends with at
			/// most one GroupMarker.
			/// </summary>
			protected override void Build()
			 {
				System.Collections.Generic.List<AppendResult> d; AppendResult e;
				// The list leaves out ApplicationIdFieldRule itself. With the four-argument
				// constructors shown below, the flags map in order to isFileAttribute, isSet,
				// isRequired and isNegated.
				d = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileLibraryViewModel.ApplicationIdSorter<ItemType>(false, false, false, false),
new FileLibraryViewModel.AssocWeightSort<ItemType>(true, true, false, false),
new FileLibraryViewModel.CmdLineParametersSort<ItemType>(true, false, false, false),
new FileLibraryViewModel.CompositeIndexRule<ItemType>(true, true, true, false)});
				// These two rules are created with three flags. They are added only once
				// FileSystemSyncView.IsInitialized is true, so earlier Build calls produce four or
				// five items instead of six or seven.
				if (FileSystemSyncView.IsInitialized) d.AddRange(new AppendResult[] {new FileLibraryViewModel.ApplicationRefNode<ItemType>(false, false, false),new FileLibraryViewModel.ArrayRowRule<ItemType>(false, false, false)});
				// When this rule's DisableDefaultSort is set, the children keep their flags as
				// constructed and no GroupMarker is appended.
				if (!DisableDefaultSort)
				 {
					foreach (AppendResult o in d)
					 {
						e = o;
						// Each child's default sort is re-enabled to match this rule, which has it
						// enabled.
						e.DisableDefaultSort = false;
					}
					// A null ColumnSource simply skips the group marker; Items then holds only the
					// rules above.
					if (ColumnSource != null)
					 {
						foreach (AppendResult x in ColumnSource.Columns)
						 {
							e = x;
							// Only the first GroupMarker in ColumnSource.Columns is appended; the
							// break stops the search, so at most one is added.
							if (e is GroupMarker)
							 {
								d.Add(e);
								break;
							}
						}
					}
				}
				// Items is replaced by a new array on each Build, not merged with the previous
				// one.
				Items = d.ToArray();
			}
		}

		/// <summary>
		/// Sorts by the item's Size as a nullable double. Name reports "AssocWeight", but Append
		/// uses its own "Size" literal, so editing Property alone would not change the sort key.
		/// </summary>
		public class AssocWeightSort<ItemType> : AppendResult
		 {
			public AssocWeightSort() : base ()
			 {
			}
			/// <summary>
			/// This overload leaves IsRequired at its default.
			/// </summary>
			public AssocWeightSort(bool isFileAttribute, bool isSet, bool isNegated)
			 {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public AssocWeightSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			 {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Returns an instance built with the parameterless constructor, so flags set through
			/// the other constructors are not copied.
			/// </summary>
			public override AppendResult CreateEmpty()
			 {
				return new AssocWeightSort<ItemType>();
			}
			public override string Name
			 {
				get
				 {
					return "AssocWeight";
				}
			}
			public override string Property
			 {
				get
				 {
					return "Size";
				}
			}
			/// <summary>
			/// Next is pinned to null and its setter discards the value. Chaining goes through
			/// Successor in Traverse instead.
			/// </summary>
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
			#region my_methods

			/// <summary>
			/// Applies this rule, then recurses into the Successor with the reassigned Enum.
			/// Because Append always reports proceed true, the chain runs until a Successor is null
			/// or a later rule sets proceed false. For example, A→B→C orders by A's key, then
			/// ThenBy B's key, then ThenBy C's key.
			/// </summary>
			public override void Traverse<T>(ref IEnumerable<T> Enum, out bool proceed)
			 {
				AppendResult d;
				Append(ref Enum, out d, out proceed);
				if (d.Successor != null && proceed) d.Successor.Traverse(ref Enum, out proceed);
			}
			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out AppendResult result, out bool proceed)
			 {
				// Passing a null ascending lets DefaultAscending pick the direction.
				Append(ref Enum, default(System.Nullable<bool>), out result, out proceed);
			}
			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool proceed)
			 {
				proceed = true;
				result = this;
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				// The default comparer for double? puts null before any value. Sizes {5, null, 2}
				// sort ascending as null, 2, 5 and descending as 5, 2, null.
				Expression<Func<T, Nullable<double>>> e;
				ParameterExpression f;
				if (SortContext.CachedParameter == null) f = Expression.Parameter(typeof(ItemType), "d"); else f = SortContext.CachedParameter;
				// The cast succeeds only when T is ItemType and Size is declared as double?. A
				// Size declared as double or long leaves e null, and Compile then throws.
				if (SortContext.CachedMemberSource == null) e = Expression.Lambda(Expression.PropertyOrField(f, "Size"), f) as Expression<Func<T, Nullable<double>>>; else e = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "Size"), f) as Expression<Func<T, Nullable<double>>>;
				Func<T, Nullable<double>> o = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>))
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IQueryable<T>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<T>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(o); else Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(o);
				} else
				 {
					if (d) Enum = Enum.OrderBy(o); else Enum = Enum.OrderByDescending(o);
				}
			}
			public override void Append<T>(ParameterExpression ParameterExpr, Expression memberSource, ref System.Collections.Generic.IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool proceed)
			 {
				proceed = true;
				result = this;
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				// CachedParameter is written before the key is built, so a later call to the
				// overload above, made while this parameter is still cached, reuses it.
				SortContext.CachedParameter = ParameterExpr;
				Expression<Func<T, Nullable<double>>> e = Expression.Lambda(Expression.PropertyOrField(memberSource, "Size"), ParameterExpr) as Expression<Func<T, Nullable<double>>>;
				Func<T, Nullable<double>> f = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>))
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IQueryable<T>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<T>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(f); else Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(f);
				} else
				 {
					if (d) Enum = Enum.OrderBy(f); else Enum = Enum.OrderByDescending(f);
				}
			}
			#endregion //my_methods


			/// <summary>
			/// Builds the same kind of composition as ApplicationIdFieldRule.Build, but this list
			/// leaves out AssocWeightSort and includes ApplicationIdFieldRule.
			/// </summary>
			protected override void Build()
			 {
				System.Collections.Generic.List<AppendResult> d; AppendResult e;
				d = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileLibraryViewModel.ApplicationIdSorter<ItemType>(false, false, false, false),
new FileLibraryViewModel.ApplicationIdFieldRule<ItemType>(false, false, false, false),
new FileLibraryViewModel.CmdLineParametersSort<ItemType>(true, false, false, false),
new FileLibraryViewModel.CompositeIndexRule<ItemType>(true, true, true, false)});
				// The rules added here depend on the same FileSystemSyncView.IsInitialized check,
				// so the item count varies in the same way.
				if (FileSystemSyncView.IsInitialized) d.AddRange(new AppendResult[] {new FileLibraryViewModel.ApplicationRefNode<ItemType>(false, false, false),new FileLibraryViewModel.ArrayRowRule<ItemType>(false, false, false)});
				if (!DisableDefaultSort)
				 {
					foreach (AppendResult o in d)
					 {
						e = o;
						e.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					 {
						foreach (AppendResult x in ColumnSource.Columns)
						 {
							e = x;
							if (e is GroupMarker)
							 {
								// The chosen GroupMarker comes from ColumnSource and is shared
								// with it, not copied.
								d.Add(e);
								break;
							}
						}
					}
				}
				Items = d.ToArray();
			}
		}

		/// <summary>
		/// Sorts by the item's Path2 string under the Name "CmdLineParameters". Its structure
		/// matches the other rules: two Append overloads, a Traverse chain through Successor, and a
		/// Build with siblings.
		/// </summary>
		public class CmdLineParametersSort<ItemType> : AppendResult
		 {
			public CmdLineParametersSort() : base ()
			 {
			}
			/// <summary>
			/// IsRequired keeps its default with this overload.
			/// </summary>
			public CmdLineParametersSort(bool isFileAttribute, bool isSet, bool isNegated)
			 {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public CmdLineParametersSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			 {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			public override AppendResult CreateEmpty()
			 {
				return new CmdLineParametersSort<ItemType>();
			}
			public override string Name
			 {
				get
				 {
					return "CmdLineParameters";
				}
			}
			public override string Property
			 {
				get
				 {
					return "Path2";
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
			#region my_methods

			public override void Traverse<T>(ref IEnumerable<T> Enum, out bool proceed)
			 {
				AppendResult d;
				Append(ref Enum, out d, out proceed);
				// The Successor is read from d, which is always this, so the chain follows this
				// rule's own Successor.
				if (d.Successor != null && proceed) d.Successor.Traverse(ref Enum, out proceed);
			}
			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out AppendResult result, out bool proceed)
			 {
				Append(ref Enum, default(System.Nullable<bool>), out result, out proceed);
			}
			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool proceed)
			 {
				proceed = true;
				result = this;
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				Expression<Func<T, string>> e;
				ParameterExpression f;
				if (SortContext.CachedParameter == null) f = Expression.Parameter(typeof(ItemType), "d"); else f = SortContext.CachedParameter;
				// The key is read from Path2 on CachedMemberSource when one is cached, otherwise
				// directly from the parameter. The cast to a string selector needs Path2 to be
				// declared as string.
				if (SortContext.CachedMemberSource == null) e = Expression.Lambda(Expression.PropertyOrField(f, "Path2"), f) as Expression<Func<T, string>>; else e = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "Path2"), f) as Expression<Func<T, string>>;
				// In the IEnumerable branches, string keys are compared with the default string
				// comparer, which is culture-sensitive and puts null before any text. Queryable
				// branches leave the comparison to the provider.
				Func<T, string> o = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>))
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IQueryable<T>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<T>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(o); else Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(o);
				} else
				 {
					if (d) Enum = Enum.OrderBy(o); else Enum = Enum.OrderByDescending(o);
				}
			}
			public override void Append<T>(ParameterExpression ParameterExpr, Expression memberSource, ref System.Collections.Generic.IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool proceed)
			 {
				proceed = true;
				result = this;
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				// This overwrites any parameter cached by an earlier rule. Rules that run
				// afterwards through the other overload build their keys on this parameter.
				SortContext.CachedParameter = ParameterExpr;
				Expression<Func<T, string>> e = Expression.Lambda(Expression.PropertyOrField(memberSource, "Path2"), ParameterExpr) as Expression<Func<T, string>>;
				Func<T, string> f = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>))
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IQueryable<T>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<T>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(f); else Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(f);
				} else
				 {
					if (d) Enum = Enum.OrderBy(f); else Enum = Enum.OrderByDescending(f);
				}
			}
			#endregion //my_methods


			/// <summary>
			/// This list leaves out CmdLineParametersSort and includes the other three rules in
			/// this file plus ApplicationIdSorter.
			/// </summary>
			protected override void Build()
			 {
				System.Collections.Generic.List<AppendResult> d; AppendResult e;
				d = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileLibraryViewModel.ApplicationIdSorter<ItemType>(false, false, false, false),
new FileLibraryViewModel.ApplicationIdFieldRule<ItemType>(false, false, false, false),
new FileLibraryViewModel.AssocWeightSort<ItemType>(true, true, false, false),
new FileLibraryViewModel.CompositeIndexRule<ItemType>(true, true, true, false)});
				if (FileSystemSyncView.IsInitialized) d.AddRange(new AppendResult[] {new FileLibraryViewModel.ApplicationRefNode<ItemType>(false, false, false),new FileLibraryViewModel.ArrayRowRule<ItemType>(false, false, false)});
				if (!DisableDefaultSort)
				 {
					foreach (AppendResult o in d)
					 {
						e = o;
						e.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					 {
						foreach (AppendResult x in ColumnSource.Columns)
						 {
							e = x;
							if (e is GroupMarker)
							 {
								// A match is appended after the rules, so it sits last in Items.
								d.Add(e);
								break;
							}
						}
					}
				}
				// Like the other Build methods, this leaves Items as a new array built from this
				// call's list alone.
				Items = d.ToArray();
			}
		}

		public partial class CompositeIndexRule<ItemType> : AppendResult
		 {
			/// <summary>
			/// Sorts by the item's IsSelected as a nullable bool, under the Name "RunAsAdmin".
			/// </summary>
			public CompositeIndexRule() : base ()
			 {
			}
			public CompositeIndexRule(bool isFileAttribute, bool isSet, bool isNegated)
			 {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public CompositeIndexRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			 {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Flags passed to the other constructors are not carried over to the new instance.
			/// </summary>
			public override AppendResult CreateEmpty()
			 {
				return new CompositeIndexRule<ItemType>();
			}
			public override string Name
			 {
				get
				 {
					return "RunAsAdmin";
				}
			}
			public override string Property
			 {
				get
				 {
					return "IsSelected";
				}
			}
			/// <summary>
			/// Like the sibling rules, Next is always null and ignores assignment.
			/// </summary>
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
			#region my_methods

			public override void Traverse<T>(ref IEnumerable<T> Enum, out bool proceed)
			 {
				AppendResult d;
				Append(ref Enum, out d, out proceed);
				// Recursion depth grows by one for each Successor, so a very long chain deepens
				// the call stack.
				if (d.Successor != null && proceed) d.Successor.Traverse(ref Enum, out proceed);
			}
			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out AppendResult result, out bool proceed)
			 {
				Append(ref Enum, default(System.Nullable<bool>), out result, out proceed);
			}
			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool proceed)
			 {
				proceed = true;
				result = this;
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				// The default comparer for bool? orders null, then false, then true. Values {true,
				// null, false} sort ascending as null, false, true, and descending as true, false,
				// null.
				Expression<Func<T, Nullable<bool>>> e;
				ParameterExpression f;
				if (SortContext.CachedParameter == null) f = Expression.Parameter(typeof(ItemType), "d"); else f = SortContext.CachedParameter;
				// IsSelected must be declared as bool? for the cast to succeed. A plain bool
				// member leaves e null, and Compile then throws.
				if (SortContext.CachedMemberSource == null) e = Expression.Lambda(Expression.PropertyOrField(f, "IsSelected"), f) as Expression<Func<T, Nullable<bool>>>; else e = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "IsSelected"), f) as Expression<Func<T, Nullable<bool>>>;
				Func<T, Nullable<bool>> o = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>))
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IQueryable<T>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<T>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(o); else Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(o);
				} else
				 {
					if (d) Enum = Enum.OrderBy(o); else Enum = Enum.OrderByDescending(o);
				}
			}
			public override void Append<T>(ParameterExpression ParameterExpr, Expression memberSource, ref System.Collections.Generic.IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool proceed)
			 {
				proceed = true;
				result = this;
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Caches ParameterExpr for later rules, as the sibling overloads do.
				SortContext.CachedParameter = ParameterExpr;
				Expression<Func<T, Nullable<bool>>> e = Expression.Lambda(Expression.PropertyOrField(memberSource, "IsSelected"), ParameterExpr) as Expression<Func<T, Nullable<bool>>>;
				Func<T, Nullable<bool>> f = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>))
				 {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<T>)
				 {
					if (d) Enum = (Enum as System.Linq.IQueryable<T>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<T>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<T>)
				 {
					// An already ordered in-memory sequence gets IsSelected as a tie-breaker after
					// its existing keys.
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(f); else Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(f);
				} else
				 {
					if (d) Enum = Enum.OrderBy(f); else Enum = Enum.OrderByDescending(f);
				}
			}
			#endregion //my_methods

		}
	}
}
