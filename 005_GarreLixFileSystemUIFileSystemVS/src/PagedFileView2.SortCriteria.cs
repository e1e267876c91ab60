/*
 * Defines sort criteria nested in PagedFileView2, each ordering a sequence by one fixed member:
 * Label as string, Size as double?, Path2 as string or IsSelected as bool?. Each criterion builds
 * a member-access lambda at run time. Queryables get the expression tree so their provider can
 * translate it, and in-memory sequences get the compiled delegate. ApplyOrdering applies one
 * criterion and then passes the same sequence to the next criterion while Valid stays true, so a
 * chain becomes one OrderBy followed by ThenBy calls. The criteria share SortContext: the
 * explicit-parameter Append stores its parameter there, and later parameterless calls reuse it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Permissions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class PagedFileView2 : System.Windows.DependencyObject, IPagedDocument
	{
public partial class ApplicationIdBehavior<ItemType> : AppendResult
		{
			/// <summary>
			/// Orders Enum by Label without an explicit parameter. The lambda parameter comes from
			/// SortContext.CachedParameter, or is a fresh parameter of ItemType when none is
			/// cached. The member is read from CachedMemberSource when that is set. Valid is always
			/// true and Next is this object, so a caller following Next reaches this criterion's
			/// own NextCriterion.
			/// </summary>
			public override void Append<U>(ref IEnumerable<U> Enum, bool? Ascending, out AppendResult Next, out bool Valid)
			{
				Valid = true;
				Next = this;
			
				// A null Ascending means no explicit direction, so DefaultAscending decides;
				// ApplyOrdering always passes null and so always gets the default.
				bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
				Expression<Func<U, string>> PropertyOrField;
// Reusing the cached parameter keeps every lambda in one chain on the same ParameterExpression
// instance, which CachedMemberSource may also refer to.
ParameterExpression Parameter1 = (SortContext.CachedParameter == null) ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
Func<U, string> KeySelector;
if (SortContext.CachedMemberSource == null)
{
    System.Linq.Expressions.MemberExpression memberExpression = System.Linq.Expressions.Expression.PropertyOrField(Parameter1, "Label");
    System.Linq.Expressions.ParameterExpression[] parameterExpressionArray = {Parameter1};
    // The as-cast yields a typed lambda only when the parameter's type is U and Label is a string;
    // otherwise PropertyOrField is null and Compile below throws, so U must match the parameter
    // type.
    PropertyOrField = System.Linq.Expressions.Expression.Lambda(memberExpression, parameterExpressionArray) as System.Linq.Expressions.Expression<System.Func<U, string>>;
}
else
{
    // The member is read from CachedMemberSource, but the lambda's parameter is still Parameter1,
    // so CachedMemberSource must be built on that same parameter or compiling fails with an
    // out-of-scope variable.
    System.Linq.Expressions.MemberExpression memberExpression = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "Label");
    System.Linq.Expressions.ParameterExpression[] parameterExpressionArray = {Parameter1};
    PropertyOrField = System.Linq.Expressions.Expression.Lambda(memberExpression, parameterExpressionArray) as System.Linq.Expressions.Expression<System.Func<U, string>>;
}
// Compiled here, but only the two in-memory branches below use the delegate; the queryable
// branches pass the tree so the provider can translate the member access.
KeySelector = PropertyOrField.Compile();
				
				// Provider query classes may implement IOrderedQueryable whether sorted or not, so
				// the expression's static type decides: it is IOrderedQueryable<U> only right
				// after OrderBy or ThenBy, and only then does ThenBy add a secondary key. A fresh
				// table gets OrderBy here, and the result of that call gets ThenBy on the next
				// criterion.
				if (Enum is IOrderedQueryable<U> && (Enum as IQueryable<U>).Expression.Type == typeof(IOrderedQueryable<U>))
				{
					if (_Ascending)
						Enum = (Enum as IOrderedQueryable<U>).ThenBy(PropertyOrField);
					else
						Enum = (Enum as IOrderedQueryable<U>).ThenByDescending(PropertyOrField);
				}
				else if (Enum is IQueryable<U>)
				{
					// Any other queryable, including one sorted earlier and then filtered, starts
					// a new primary ordering through the provider.
					if (_Ascending)
						Enum = (Enum as IQueryable<U>).OrderBy(PropertyOrField);
					else
						Enum = (Enum as IQueryable<U>).OrderByDescending(PropertyOrField);
				}
				else if (Enum is IOrderedEnumerable<U>)
				{
					// An in-memory sequence already sorted by LINQ to Objects: the compiled key
					// adds a secondary level, so ties keep the earlier criteria's order.
					if (_Ascending)
						Enum = (Enum as IOrderedEnumerable<U>).ThenBy(KeySelector);
					else
						Enum = (Enum as IOrderedEnumerable<U>).ThenByDescending(KeySelector);
				}
				else
				{
					// A plain in-memory sequence such as a list: this criterion becomes the
					// primary key.
					if (_Ascending)
						Enum = Enum.OrderBy(KeySelector);
					else
						Enum = Enum.OrderByDescending(KeySelector);
				}
			}
			/// <summary>
			/// Same ordering as the overload above, but the caller supplies the lambda parameter
			/// and the expression that Label is read from. ParameterExpr is stored in
			/// SortContext.CachedParameter first. Later parameterless Append calls on any criterion
			/// sharing that context then build their lambdas over this same parameter, so calling
			/// order matters.
			/// </summary>
			public override void Append<U>(ParameterExpression ParameterExpr, Expression MemberSelector, ref IEnumerable<U> Enum, bool? Ascending, out AppendResult Next, out bool Valid)
			{
				Valid = true;
				Next = this;
			
				bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				// MemberSelector must be an expression over ParameterExpr whose result has a
				// string Label; otherwise the as-cast gives null.
				Expression<Func<U, string>> PropertyOrField = Expression.Lambda(Expression.PropertyOrField(MemberSelector, "Label"), ParameterExpr) as Expression<Func<U, string>>;
				Func<U, string> KeySelector = PropertyOrField.Compile();
				
				if (Enum is IOrderedQueryable<U> && (Enum as IQueryable<U>).Expression.Type == typeof(IOrderedQueryable<U>))
				{
					if (_Ascending)
						Enum = (Enum as IOrderedQueryable<U>).ThenBy(PropertyOrField);
					else
						Enum = (Enum as IOrderedQueryable<U>).ThenByDescending(PropertyOrField);
				}
				else if (Enum is IQueryable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IQueryable<U>).OrderBy(PropertyOrField);
					else
						Enum = (Enum as IQueryable<U>).OrderByDescending(PropertyOrField);
				}
				else if (Enum is IOrderedEnumerable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IOrderedEnumerable<U>).ThenBy(KeySelector);
					else
						Enum = (Enum as IOrderedEnumerable<U>).ThenByDescending(KeySelector);
				}
				else
				{
					if (_Ascending)
						Enum = Enum.OrderBy(KeySelector);
					else
						Enum = Enum.OrderByDescending(KeySelector);
				}
			}
			/// <summary>
			/// Builds the criteria offered after this one, leaving this class out. There are four
			/// fixed entries, plus two more when FileSystemSyncView.IsInitialized is true. Unless
			/// DisableDefaultSort is set, the first GroupMarker in ColumnSource.Columns is added
			/// too. Items therefore ends up with four to seven entries.
			/// </summary>
			protected override void InitializeCriteria()
			{
				List<AppendResult> TempAvailableCommands = new List<AppendResult>(new AppendResult[4]
				 { new ApplicationIdSortOrder<ItemType>(false, false, false, false), 
					new AssocWeightSortCriterion<ItemType>(true, true, false, false), 
					new CmdLineParametersSortCriterion<ItemType>(true, false, false, false), 
					new CompositeKeyOrderBehavior<ItemType>(true, true, true, false)
				} );
				
				// The two node criteria are offered only after the sync view has initialized;
				// otherwise Items lacks them.
				if(FileSystemSyncView.IsInitialized)
				{
					TempAvailableCommands.AddRange( new AppendResult[2] { 
						new ApplicationRefNode<ItemType>(false, false, false), 
						new FileImageRefNode<ItemType>(false, false, false)		
					});
				}
				
				if(!DisableDefaultSort)
				{
				// AppendResult is a class, since its members are overridden here, so each
				// assignment changes the listed instance itself and clears its flag to match this
				// criterion.
				foreach(AppendResult ace in TempAvailableCommands)
				{
				AppendResult ace1 = ace;
				ace1.DisableDefaultSort = false;
				}
					// With no column source, no group entry is offered, but Items is still
					// assigned below.
					if(ColumnSource != null)
					foreach(AppendResult criterion in ColumnSource.Columns)
					{
					AppendResult ace1 = criterion;
					// Only the first GroupMarker found is added; the break keeps a second marker
					// out of Items.
					if(ace1 is GroupMarker)
					{
    						TempAvailableCommands.Add(ace1);
						break;
					}
				}
				}
				// Each call replaces Items with a fresh array rather than merging with earlier
				// contents.
				Items = TempAvailableCommands.ToArray();
			}	
		}
		/// <summary>
		/// Orders by the Size member read as double?, using the same Append branches and
		/// SortContext sharing as the Label criterion.
		/// </summary>
		public class AssocWeightSortCriterion<ItemType> : AppendResult
		{
			/// <summary>
			/// Blank instance with default flags; CreateEmpty returns one of these.
			/// </summary>
			public AssocWeightSortCriterion () : base() {}
			/// <summary>
			/// For the criterion classes in this file, the arguments set IsFileAttribute, IsSet and
			/// IsNegated; the four-argument form adds IsRequired in third place.
			/// </summary>
			public AssocWeightSortCriterion (bool isFileAttribute, bool isSet, bool isNegated)
			{ IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated;}
			public AssocWeightSortCriterion (bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{ IsFileAttribute= isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated= isNegated;}
			
			public override AppendResult CreateEmpty () { return new AssocWeightSortCriterion<ItemType>(); }
			public override string Name { get {return "AssocWeight";} }
			/// <summary>
			/// Property matches the member name written into both Append overloads; changing one
			/// without the other makes them disagree.
			/// </summary>
			public override string Property { get {return "Size";}}
			/// <summary>
			/// Next always reads null and ignores writes; chaining goes through NextCriterion
			/// instead, as ApplyOrdering shows.
			/// </summary>
			public override AppendResult Next { get {return null; } set {} }
			/// <summary>
			/// Applies this criterion in the default direction, then recurses into the returned
			/// object's NextCriterion while Valid is true. Append returns this as Next, so the
			/// recursion follows this instance's chain. For a chain A then B, A issues OrderBy, and
			/// B sees A's ordered result and issues ThenBy.
			/// </summary>
			public override void ApplyOrdering<R>(ref IEnumerable<R> Enum, out bool Valid)
			{
				AppendResult nextCommand;
				this.Append<R>(ref Enum, out nextCommand, out Valid);
				// Stops when there is no further criterion or the step just applied reported
				// invalid.
				if(!(nextCommand.NextCriterion == null || !Valid))
				nextCommand.NextCriterion.ApplyOrdering<R>(ref Enum, out Valid);
			}
			/// <summary>
			/// Passes null as Ascending so DefaultAscending picks the direction.
			/// </summary>
			public override void Append<R>(ref IEnumerable<R> Enum, out AppendResult Next, out bool Valid)
			{
				Append(ref Enum, null, out Next, out Valid);
			}
			public override void Append<U>(ref IEnumerable<U> Enum, bool? Ascending, out AppendResult Next, out bool Valid)
			{
				Valid = true;
				Next = this;
			
				bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
				// The Size member must be exactly double?, or the typed cast of the lambda yields
				// null and Compile throws.
				Expression<Func<U, double?>> PropertyOrField;
ParameterExpression Parameter1 = (SortContext.CachedParameter == null) ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
Func<U, double?> KeySelector;
if (SortContext.CachedMemberSource == null)
{
    System.Linq.Expressions.MemberExpression memberExpression = System.Linq.Expressions.Expression.PropertyOrField(Parameter1, "Size");
    System.Linq.Expressions.ParameterExpression[] parameterExpressionArray = {Parameter1};
    PropertyOrField = System.Linq.Expressions.Expression.Lambda(memberExpression, parameterExpressionArray) as System.Linq.Expressions.Expression<System.Func<U, double?>>;
}
else
{
    System.Linq.Expressions.MemberExpression memberExpression = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "Size");
    System.Linq.Expressions.ParameterExpression[] parameterExpressionArray = {Parameter1};
    PropertyOrField = System.Linq.Expressions.Expression.Lambda(memberExpression, parameterExpressionArray) as System.Linq.Expressions.Expression<System.Func<U, double?>>;
}
KeySelector = PropertyOrField.Compile();
				
				// In LINQ to Objects the double? comparer ranks null below every value, so items
				// without a Size come first when ascending and last when descending.
				if (Enum is IOrderedQueryable<U> && (Enum as IQueryable<U>).Expression.Type == typeof(IOrderedQueryable<U>))
				{
					if (_Ascending)
						Enum = (Enum as IOrderedQueryable<U>).ThenBy(PropertyOrField);
					else
						Enum = (Enum as IOrderedQueryable<U>).ThenByDescending(PropertyOrField);
				}
				else if (Enum is IQueryable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IQueryable<U>).OrderBy(PropertyOrField);
					else
						Enum = (Enum as IQueryable<U>).OrderByDescending(PropertyOrField);
				}
				else if (Enum is IOrderedEnumerable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IOrderedEnumerable<U>).ThenBy(KeySelector);
					else
						Enum = (Enum as IOrderedEnumerable<U>).ThenByDescending(KeySelector);
				}
				else
				{
					if (_Ascending)
						Enum = Enum.OrderBy(KeySelector);
					else
						Enum = Enum.OrderByDescending(KeySelector);
				}
			}
			/// <summary>
			/// Explicit-parameter form for Size; like the Label version, it overwrites
			/// SortContext.CachedParameter, which later parameterless calls reuse.
			/// </summary>
			public override void Append<U>(ParameterExpression ParameterExpr, Expression MemberSelector, ref IEnumerable<U> Enum, bool? Ascending, out AppendResult Next, out bool Valid)
			{
				Valid = true;
				Next = this;
			
				bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				// MemberSelector must yield an object whose Size is double?, bound to
				// ParameterExpr, for the cast to succeed.
				Expression<Func<U, double?>> PropertyOrField = Expression.Lambda(Expression.PropertyOrField(MemberSelector, "Size"), ParameterExpr) as Expression<Func<U, double?>>;
				Func<U, double?> KeySelector = PropertyOrField.Compile();
				
				if (Enum is IOrderedQueryable<U> && (Enum as IQueryable<U>).Expression.Type == typeof(IOrderedQueryable<U>))
				{
					if (_Ascending)
						Enum = (Enum as IOrderedQueryable<U>).ThenBy(PropertyOrField);
					else
						Enum = (Enum as IOrderedQueryable<U>).ThenByDescending(PropertyOrField);
				}
				else if (Enum is IQueryable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IQueryable<U>).OrderBy(PropertyOrField);
					else
						Enum = (Enum as IQueryable<U>).OrderByDescending(PropertyOrField);
				}
				else if (Enum is IOrderedEnumerable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IOrderedEnumerable<U>).ThenBy(KeySelector);
					else
						Enum = (Enum as IOrderedEnumerable<U>).ThenByDescending(KeySelector);
				}
				else
				{
					if (_Ascending)
						Enum = Enum.OrderBy(KeySelector);
					else
						Enum = Enum.OrderByDescending(KeySelector);
				}
			}
	
			/// <summary>
			/// Offers every criterion except this one, with the same optional node entries and
			/// GroupMarker rule as the Label criterion.
			/// </summary>
			protected override void InitializeCriteria()
			{
				List<AppendResult> TempAvailableCommands = new List<AppendResult>(new AppendResult[4]
				 { new ApplicationIdSortOrder<ItemType>(false, false, false, false), 
					new ApplicationIdBehavior<ItemType>(false, false, false, false), 
					new CmdLineParametersSortCriterion<ItemType>(true, false, false, false), 
					new CompositeKeyOrderBehavior<ItemType>(true, true, true, false)
				} );
				
				if(FileSystemSyncView.IsInitialized)
				{
					TempAvailableCommands.AddRange( new AppendResult[2] { 
						new ApplicationRefNode<ItemType>(false, false, false), 
						new FileImageRefNode<ItemType>(false, false, false)		
					});
				}
				
				if(!DisableDefaultSort)
				{
				foreach(AppendResult ace in TempAvailableCommands)
				{
				AppendResult ace1 = ace;
				ace1.DisableDefaultSort = false;
				}
					if(ColumnSource != null)
					foreach(AppendResult criterion in ColumnSource.Columns)
					{
					AppendResult ace1 = criterion;
					if(ace1 is GroupMarker)
					{
    						TempAvailableCommands.Add(ace1);
						break;
					}
				}
				}
				Items = TempAvailableCommands.ToArray();
			}	
		}
		/// <summary>
		/// Orders by the Path2 member as a string, with the same branches, chaining and shared
		/// SortContext as the other criteria.
		/// </summary>
		public class CmdLineParametersSortCriterion<ItemType> : AppendResult
		{
			public CmdLineParametersSortCriterion () : base() {}
			public CmdLineParametersSortCriterion (bool isFileAttribute, bool isSet, bool isNegated)
			{ IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated;}
			public CmdLineParametersSortCriterion (bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{ IsFileAttribute= isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated= isNegated;}
			
			public override AppendResult CreateEmpty () { return new CmdLineParametersSortCriterion<ItemType>(); }
			public override string Name { get {return "CmdLineParameters";} }
			/// <summary>
			/// In LINQ to Objects, Path2 values are compared with the default string comparer,
			/// which is culture-sensitive; queryables leave the comparison to the provider.
			/// </summary>
			public override string Property { get {return "Path2";}}
			public override AppendResult Next { get {return null; } set {} }
			/// <summary>
			/// Recurses along NextCriterion after applying Path2 in the default direction, stopping
			/// on the first invalid step.
			/// </summary>
			public override void ApplyOrdering<R>(ref IEnumerable<R> Enum, out bool Valid)
			{
				AppendResult nextCommand;
				this.Append<R>(ref Enum, out nextCommand, out Valid);
				if(!(nextCommand.NextCriterion == null || !Valid))
				nextCommand.NextCriterion.ApplyOrdering<R>(ref Enum, out Valid);
			}
			public override void Append<R>(ref IEnumerable<R> Enum, out AppendResult Next, out bool Valid)
			{
				Append(ref Enum, null, out Next, out Valid);
			}
			/// <summary>
			/// Same steps as the Label overload with Path2 as the key; the parameter and member
			/// source come from SortContext when they are set.
			/// </summary>
			public override void Append<U>(ref IEnumerable<U> Enum, bool? Ascending, out AppendResult Next, out bool Valid)
			{
				Valid = true;
				Next = this;
			
				bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
				Expression<Func<U, string>> PropertyOrField;
ParameterExpression Parameter1 = (SortContext.CachedParameter == null) ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
Func<U, string> KeySelector;
if (SortContext.CachedMemberSource == null)
{
    System.Linq.Expressions.MemberExpression memberExpression = System.Linq.Expressions.Expression.PropertyOrField(Parameter1, "Path2");
    System.Linq.Expressions.ParameterExpression[] parameterExpressionArray = {Parameter1};
    PropertyOrField = System.Linq.Expressions.Expression.Lambda(memberExpression, parameterExpressionArray) as System.Linq.Expressions.Expression<System.Func<U, string>>;
}
else
{
    System.Linq.Expressions.MemberExpression memberExpression = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "Path2");
    System.Linq.Expressions.ParameterExpression[] parameterExpressionArray = {Parameter1};
    PropertyOrField = System.Linq.Expressions.Expression.Lambda(memberExpression, parameterExpressionArray) as System.Linq.Expressions.Expression<System.Func<U, string>>;
}
KeySelector = PropertyOrField.Compile();
				
				if (Enum is IOrderedQueryable<U> && (Enum as IQueryable<U>).Expression.Type == typeof(IOrderedQueryable<U>))
				{
					if (_Ascending)
						Enum = (Enum as IOrderedQueryable<U>).ThenBy(PropertyOrField);
					else
						Enum = (Enum as IOrderedQueryable<U>).ThenByDescending(PropertyOrField);
				}
				else if (Enum is IQueryable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IQueryable<U>).OrderBy(PropertyOrField);
					else
						Enum = (Enum as IQueryable<U>).OrderByDescending(PropertyOrField);
				}
				else if (Enum is IOrderedEnumerable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IOrderedEnumerable<U>).ThenBy(KeySelector);
					else
						Enum = (Enum as IOrderedEnumerable<U>).ThenByDescending(KeySelector);
				}
				else
				{
					if (_Ascending)
						Enum = Enum.OrderBy(KeySelector);
					else
						Enum = Enum.OrderByDescending(KeySelector);
				}
			}
			/// <summary>
			/// Stores ParameterExpr for later parameterless calls, then sorts by Path2 read from
			/// MemberSelector.
			/// </summary>
			public override void Append<U>(ParameterExpression ParameterExpr, Expression MemberSelector, ref IEnumerable<U> Enum, bool? Ascending, out AppendResult Next, out bool Valid)
			{
				Valid = true;
				Next = this;
			
				bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				Expression<Func<U, string>> PropertyOrField = Expression.Lambda(Expression.PropertyOrField(MemberSelector, "Path2"), ParameterExpr) as Expression<Func<U, string>>;
				Func<U, string> KeySelector = PropertyOrField.Compile();
				
				if (Enum is IOrderedQueryable<U> && (Enum as IQueryable<U>).Expression.Type == typeof(IOrderedQueryable<U>))
				{
					if (_Ascending)
						Enum = (Enum as IOrderedQueryable<U>).ThenBy(PropertyOrField);
					else
						Enum = (Enum as IOrderedQueryable<U>).ThenByDescending(PropertyOrField);
				}
				else if (Enum is IQueryable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IQueryable<U>).OrderBy(PropertyOrField);
					else
						Enum = (Enum as IQueryable<U>).OrderByDescending(PropertyOrField);
				}
				else if (Enum is IOrderedEnumerable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IOrderedEnumerable<U>).ThenBy(KeySelector);
					else
						Enum = (Enum as IOrderedEnumerable<U>).ThenByDescending(KeySelector);
				}
				else
				{
					if (_Ascending)
						Enum = Enum.OrderBy(KeySelector);
					else
						Enum = Enum.OrderByDescending(KeySelector);
				}
			}
	
			/// <summary>
			/// Offers all criteria except this one; the optional entries follow the same rules as
			/// the other InitializeCriteria methods.
			/// </summary>
			protected override void InitializeCriteria()
			{
				List<AppendResult> TempAvailableCommands = new List<AppendResult>(new AppendResult[4]
				 { new ApplicationIdSortOrder<ItemType>(false, false, false, false), 
					new ApplicationIdBehavior<ItemType>(false, false, false, false), 
					new AssocWeightSortCriterion<ItemType>(true, true, false, false), 
					new CompositeKeyOrderBehavior<ItemType>(true, true, true, false)
				} );
				
				if(FileSystemSyncView.IsInitialized)
				{
					TempAvailableCommands.AddRange( new AppendResult[2] { 
						new ApplicationRefNode<ItemType>(false, false, false), 
						new FileImageRefNode<ItemType>(false, false, false)		
					});
				}
				
				if(!DisableDefaultSort)
				{
				foreach(AppendResult ace in TempAvailableCommands)
				{
				AppendResult ace1 = ace;
				ace1.DisableDefaultSort = false;
				}
					if(ColumnSource != null)
					foreach(AppendResult criterion in ColumnSource.Columns)
					{
					AppendResult ace1 = criterion;
					if(ace1 is GroupMarker)
					{
    						TempAvailableCommands.Add(ace1);
						break;
					}
				}
				}
				Items = TempAvailableCommands.ToArray();
			}	
		}
		public partial class CompositeKeyOrderBehavior<ItemType> : AppendResult
		{
			/// <summary>
			/// Blank instance with default flags, returned by CreateEmpty.
			/// </summary>
			public CompositeKeyOrderBehavior () : base() {}
			public CompositeKeyOrderBehavior (bool isFileAttribute, bool isSet, bool isNegated)
			{ IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated;}
			public CompositeKeyOrderBehavior (bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{ IsFileAttribute= isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated= isNegated;}
			
			public override AppendResult CreateEmpty () { return new CompositeKeyOrderBehavior<ItemType>(); }
			/// <summary>
			/// Name labels the criterion, while Append sorts by the member in Property; the two
			/// strings are unrelated.
			/// </summary>
			public override string Name { get {return "RunAsAdmin";} }
			public override string Property { get {return "IsSelected";}}
			public override AppendResult Next { get {return null; } set {} }
			/// <summary>
			/// Same chaining as the other criteria: default direction first, then NextCriterion
			/// while Valid holds.
			/// </summary>
			public override void ApplyOrdering<R>(ref IEnumerable<R> Enum, out bool Valid)
			{
				AppendResult nextCommand;
				this.Append<R>(ref Enum, out nextCommand, out Valid);
				if(!(nextCommand.NextCriterion == null || !Valid))
				nextCommand.NextCriterion.ApplyOrdering<R>(ref Enum, out Valid);
			}
			public override void Append<R>(ref IEnumerable<R> Enum, out AppendResult Next, out bool Valid)
			{
				Append(ref Enum, null, out Next, out Valid);
			}
			/// <summary>
			/// With bool? keys, LINQ to Objects sorts null before false and false before true when
			/// ascending. For example, keys true, null, false become null, false, true, and
			/// descending reverses that.
			/// </summary>
			public override void Append<U>(ref IEnumerable<U> Enum, bool? Ascending, out AppendResult Next, out bool Valid)
			{
				Valid = true;
				Next = this;
			
				bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
				// IsSelected must be exactly bool? for the typed cast to succeed; a plain bool
				// member gives a Func with a different result type, and the cast yields null.
				Expression<Func<U, bool?>> PropertyOrField;
ParameterExpression Parameter1 = (SortContext.CachedParameter == null) ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
Func<U, bool?> KeySelector;
if (SortContext.CachedMemberSource == null)
{
    System.Linq.Expressions.MemberExpression memberExpression = System.Linq.Expressions.Expression.PropertyOrField(Parameter1, "IsSelected");
    System.Linq.Expressions.ParameterExpression[] parameterExpressionArray = {Parameter1};
    PropertyOrField = System.Linq.Expressions.Expression.Lambda(memberExpression, parameterExpressionArray) as System.Linq.Expressions.Expression<System.Func<U, bool?>>;
}
else
{
    System.Linq.Expressions.MemberExpression memberExpression = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "IsSelected");
    System.Linq.Expressions.ParameterExpression[] parameterExpressionArray = {Parameter1};
    PropertyOrField = System.Linq.Expressions.Expression.Lambda(memberExpression, parameterExpressionArray) as System.Linq.Expressions.Expression<System.Func<U, bool?>>;
}
KeySelector = PropertyOrField.Compile();
				
				// The ordered-queryable test again depends on the expression's static type, so a
				// filter applied after sorting makes this criterion primary.
				if (Enum is IOrderedQueryable<U> && (Enum as IQueryable<U>).Expression.Type == typeof(IOrderedQueryable<U>))
				{
					if (_Ascending)
						Enum = (Enum as IOrderedQueryable<U>).ThenBy(PropertyOrField);
					else
						Enum = (Enum as IOrderedQueryable<U>).ThenByDescending(PropertyOrField);
				}
				else if (Enum is IQueryable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IQueryable<U>).OrderBy(PropertyOrField);
					else
						Enum = (Enum as IQueryable<U>).OrderByDescending(PropertyOrField);
				}
				else if (Enum is IOrderedEnumerable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IOrderedEnumerable<U>).ThenBy(KeySelector);
					else
						Enum = (Enum as IOrderedEnumerable<U>).ThenByDescending(KeySelector);
				}
				else
				{
					if (_Ascending)
						Enum = Enum.OrderBy(KeySelector);
					else
						Enum = Enum.OrderByDescending(KeySelector);
				}
			}
			/// <summary>
			/// Explicit-parameter form for IsSelected; it also replaces SortContext.CachedParameter
			/// before building the lambda.
			/// </summary>
			public override void Append<U>(ParameterExpression ParameterExpr, Expression MemberSelector, ref IEnumerable<U> Enum, bool? Ascending, out AppendResult Next, out bool Valid)
			{
				Valid = true;
				Next = this;
			
				bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				// MemberSelector must be built over ParameterExpr, or compiling the lambda fails
				// because the parameter is out of scope.
				Expression<Func<U, bool?>> PropertyOrField = Expression.Lambda(Expression.PropertyOrField(MemberSelector, "IsSelected"), ParameterExpr) as Expression<Func<U, bool?>>;
				Func<U, bool?> KeySelector = PropertyOrField.Compile();
				
				if (Enum is IOrderedQueryable<U> && (Enum as IQueryable<U>).Expression.Type == typeof(IOrderedQueryable<U>))
				{
					if (_Ascending)
						Enum = (Enum as IOrderedQueryable<U>).ThenBy(PropertyOrField);
					else
						Enum = (Enum as IOrderedQueryable<U>).ThenByDescending(PropertyOrField);
				}
				else if (Enum is IQueryable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IQueryable<U>).OrderBy(PropertyOrField);
					else
						Enum = (Enum as IQueryable<U>).OrderByDescending(PropertyOrField);
				}
				else if (Enum is IOrderedEnumerable<U>)
				{
					if (_Ascending)
						Enum = (Enum as IOrderedEnumerable<U>).ThenBy(KeySelector);
					else
						Enum = (Enum as IOrderedEnumerable<U>).ThenByDescending(KeySelector);
				}
				else
				{
					if (_Ascending)
						Enum = Enum.OrderBy(KeySelector);
					else
						Enum = Enum.OrderByDescending(KeySelector);
				}
			}
		}
	}
}
