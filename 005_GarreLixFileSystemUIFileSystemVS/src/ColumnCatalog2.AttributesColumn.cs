/*
 * Defines three nested sort steps. Each one orders a sequence of items by a single string member,
 * using the member name that its Property returns and that Append passes to PropertyOrField. Apply
 * runs a step's Append and then hands the same sequence to the step's Successor, so a chain of
 * steps yields one primary key followed by secondary keys. Append chooses between ThenBy and
 * OrderBy, and between an expression tree for queryables and a compiled delegate for in-memory
 * sequences. The steps share SortContext's cached parameter and member source, which the overload
 * taking a parameter sets for later calls. InitializeSteps fills Items with sibling steps, and how
 * many depends on FileSystemSyncView.IsInitialized and DisableDefaultSort.
 */
using System;
using System.Linq;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region Framework Schemas
 
	#region File VShellDB.cs
	public partial class ColumnCatalog2 : System.Windows.DependencyObject, FileSystemVShellDB.IPagedDocument
	{
		public partial class AttributesColumn<ItemType> : FileSystemVShellDB.AppendResult
		{
            /// <summary>
            /// Returns a new instance made with the parameterless constructor instead of copying
            /// fields, so nothing from this instance is passed into the copy.
            /// </summary>
            public override FileSystemVShellDB.AppendResult Clone()
			{
				return new AttributesColumn<ItemType>();
			}

            /// <summary>
            /// Name and Property are fixed per type. Property must match a string member of the
            /// sorted element, because Append looks that member up by the same literal.
            /// </summary>
            public override String Name { get { return "GPSAltitudeRef"; } }
            public override String Property { get { return "_1356778624"; } }
            /// <summary>
            /// Next always reads null and ignores assignment; chaining in Apply goes through
            /// Successor instead.
            /// </summary>
            public override FileSystemVShellDB.AppendResult Next {
				get
				{
                    return null;
				}
				set {}
			}

			/// <summary>
			/// Sorts by this step's key, then, if the step succeeded and has a Successor, lets the
			/// successor add its key to the already sorted sequence. Example: a List passed in is
			/// first ordered with OrderBy here; the successor then sees an IOrderedEnumerable and
			/// uses ThenBy, so this key stays primary.
			/// </summary>
			public override void Apply<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool success)
			{
				FileSystemVShellDB.AppendResult next;
				// The two-argument Append passes a null direction, so DefaultAscending decides the
				// order, and next comes back as this instance.
				this.Append(ref Enum, out next, out success);
				// Recursion continues while each step succeeds and has a Successor; since this
				// class's Append always sets success to true, a null Successor is what ends the
				// chain here.
				if(next.Successor != null && success == true)
					next.Successor.Apply(ref Enum, out success);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out FileSystemVShellDB.AppendResult result, out bool success)
			{
				// A null Nullable<bool> means no explicit direction; the overload below then falls
				// back to DefaultAscending.
				Append<TElement>(ref Enum, default(System.Nullable<bool>), out result, out success);
			}

			/// <summary>
			/// Reorders Enum in place through the ref parameter and reports this step as result.
			/// success is set to true before any work, so an exception while building or compiling
			/// the key is the only way this overload does not succeed.
			/// </summary>
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out FileSystemVShellDB.AppendResult result, out bool success)
			{
				success = true;
				result = this;

				// null picks DefaultAscending; true or false overrides it for this call only.
				var __is_Ascending = ascending == null ? this.DefaultAscending : ascending.Value;

				// Reuses the parameter cached in SortContext so that keys from several steps share
				// one lambda parameter; a fresh parameter named d of type ItemType is made only
				// when nothing is cached.
				System.Linq.Expressions.ParameterExpression keyParameter = SortContext.CachedParameter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                // Builds a lambda reading the member from the cached member source when one is
                // set, otherwise directly from the parameter. The as cast yields an
                // Expression<Func<TElement, String>> only when the parameter's type is TElement
                // and the member's type is String.
                System.Linq.Expressions.Expression<Func<TElement, String>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource == null ? keyParameter : SortContext.CachedMemberSource, "_1356778624"), keyParameter) as System.Linq.Expressions.Expression<Func<TElement, String>>);
                // The delegate form serves in-memory sequences; the expression form is kept for
                // queryables so a query provider can translate it.
                System.Func<TElement, String> compiledKeySelector = keySelector.Compile();

				// Four cases are checked in order. An ordered query gets ThenBy with the
				// expression, and any other query gets OrderBy with the expression. An ordered
				// in-memory sequence gets ThenBy with the delegate, and anything else gets OrderBy
				// with the delegate. The Expression.Type test sends a source that merely
				// implements IOrderedQueryable, such as AsQueryable on a list whose expression has
				// another type, to OrderBy so it starts a new ordering.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				else if (Enum is System.Linq.IQueryable<TElement>)
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(keySelector);
					else
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keySelector);
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(compiledKeySelector);
					else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(compiledKeySelector);
				else
					if (__is_Ascending)
                        Enum = Enum.OrderBy(compiledKeySelector);
					else
						Enum = Enum.OrderByDescending(compiledKeySelector);
			}

			/// <summary>
			/// Orders the same way as the overload above, but with a caller-supplied parameter and
			/// member source, so the key can be read from a nested object: when memberSource is an
			/// expression for d.Item, the key is that member of d.Item.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out FileSystemVShellDB.AppendResult result, out bool success)
			{
				success = true;
				result = this;

				var __is_Ascending = ascending == null ? this.DefaultAscending : ascending.Value;

				// Stores the parameter in SortContext so later calls of the overload without one
				// reuse it. The member source is not stored here, so those calls use
				// SortContext.CachedMemberSource as it already stands.
				SortContext.CachedParameter = parameter;
                // The lambda's parameter must be the same parameter object used inside
                // memberSource, or compiling it fails because the body refers to an unbound
                // parameter.
                System.Linq.Expressions.Expression<Func<TElement, String>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1356778624"), parameter) as System.Linq.Expressions.Expression<Func<TElement, String>>);
                // Compiles the same key as a delegate for the in-memory branches below.
                System.Func<TElement, String> compiledKeySelector = keySelector.Compile();

				// Makes the same four-way choice as the overload above; the queryable branches use
				// keySelector and the in-memory branches use compiledKeySelector.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				else if (Enum is System.Linq.IQueryable<TElement>)
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(keySelector);
					else
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keySelector);
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(compiledKeySelector);
					else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(compiledKeySelector);
				else
					if (__is_Ascending)
                        Enum = Enum.OrderBy(compiledKeySelector);
					else
						Enum = Enum.OrderByDescending(compiledKeySelector);
			}

            /// <summary>
            /// Builds Items: nine steps always, then groups of 8, 15 and 1 when
            /// FileSystemSyncView.IsInitialized is true, each group appended after the previous
            /// one. With the flag set and a GroupMarker found, Items has 9 + 8 + 15 + 1 + 1 = 34
            /// entries; with the flag clear and no marker it has 9.
            /// </summary>
            protected override void InitializeSteps()
			{
                // column is only a working variable for the two loops below.
                System.Collections.Generic.List<FileSystemVShellDB.AppendResult> columns;
                FileSystemVShellDB.AppendResult column;
				// The base set lists ExposureBiasColumn but not AttributesColumn itself;
				// ExposureBiasColumn's own list does the reverse.
				columns = new System.Collections.Generic.List<FileSystemVShellDB.AppendResult>(new FileSystemVShellDB.AppendResult[]{ 
				new FileIdSortStep<ItemType>(false, false, false, false),
				new CameraModelSortStep<ItemType>(true, false, false, false),
				new CameraManufacturerColumn<ItemType>(true, false, false, false),
				new GpsAltitudeColumn<ItemType>(true, false, false, false),
				new ExposureBiasColumn<ItemType>(true, false, false, false),
				new DefaultColumnSet<ItemType>(true, false, false, false),
				new FocalLengthColumn<ItemType>(true, false, false, false),
				new GpsLongitudeRefColumn<ItemType>(true, false, false, false),
				new GpsTimeStampColumn<ItemType>(true, false, false, false)
				});

				// The three groups are guarded by the same check; when it is false, none of the 24
				// extra steps is added.
				if(FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					columns.AddRange(new FileSystemVShellDB.AppendResult[]{
						new EditMenuItem<ItemType>(true, false, false, false),
						new LensColumn<ItemType>(true, false, false, false),
                        new ExposureColumn<ItemType>(true, false, false, false),
                        new ApertureColumn<ItemType>(true, true, false, false), 
                        new IsoColumn<ItemType>(true, false, false, false), 
                        new ExportMenuItem<ItemType>(true, false, false, false), 
                        new PrintMenuItem<ItemType>(true, true, false, false), 
                        new CloseMenuItem<ItemType>(true, true, false, false)}
					);

				// The largest group, fifteen steps, lands after the eight-step group, so its
				// position in Items follows that order.
				if(FileSystemVShellDB.FileSystemSyncView.IsInitialized)
 					columns.AddRange(new FileSystemVShellDB.AppendResult[]{
 						new DateTakenColumn<ItemType>(false, false, false, true),
						new FileSizeColumn<ItemType>(false, false, false, true),
                        new BookmarkItem<ItemType>(true, false, false, true), 
                        new ExtendedNameColumn<ItemType>(true, true, true, false), 
                        new ExtendedDateColumn<ItemType>(true, false, false, false), 
                        new ExtendedSizeColumn<ItemType>(true, true, false, true), 
                        new ExtendedTypeColumn<ItemType>(false, false, true, false), 
                        new ArtistColumn<ItemType>(false, false, true, false), 
                        new CopyrightColumn<ItemType>(false, false, false, false), 
                        new CompactLayout<ItemType>(true, true, true, false), 
                        new PreviewColumn<ItemType>(true, true, true, false), 
                        new ChecksumColumn<ItemType>(true, true, false, false), 
                        new ColumnItem<ItemType>(true, true, false, false), 
                        new LabelColumn<ItemType>(true, true, false, false), 
                        new ArchiveColumn<ItemType>(true, true, false, true)}					);


				// The last group holds one step built with a three-argument constructor.
				if(FileSystemVShellDB.FileSystemSyncView.IsInitialized)
 					columns.AddRange(new FileSystemVShellDB.AppendResult[]{
 						new CopyableViewColumn<ItemType>(false, false, false)
					}
					);

				// When DisableDefaultSort is true on this step, the child flags stay as their
				// constructors left them and no GroupMarker is appended.
				if(this.DisableDefaultSort == false)
				{
					foreach(FileSystemVShellDB.AppendResult item in columns)
					{
						column = item;
						// Every child is set to DisableDefaultSort false, matching this step's own
						// setting.
						column.DisableDefaultSort = false;
					}

					// Without a ColumnSource, the list ends with the hard-coded steps.
					if(this.ColumnSource != null)
					{
						foreach(FileSystemVShellDB.AppendResult candidate in this.ColumnSource.Columns)
						{
							column = candidate;
							// Only the first GroupMarker in ColumnSource.Columns is taken, and the
							// break ends the search. A source with two markers still adds one, a
							// source with none adds nothing, and the marker added is the same
							// object held by the source.
							if(column is  GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}

				// Items receives a new array, so later changes to the local list would not reach
				// it.
				this.Items = columns.ToArray();
			}
		}

		/// <summary>
		/// Sorts like AttributesColumn, with a different Name and member name; its constructors
		/// also set the flags that the step lists pass in.
		/// </summary>
		public class ExposureBiasColumn<ItemType> : FileSystemVShellDB.AppendResult
		{
			/// <summary>
			/// Leaves IsFileAttribute, IsSet, IsRequired and IsNegated at their defaults; Clone
			/// uses this form.
			/// </summary>
			public ExposureBiasColumn()
			{
			}

			/// <summary>
			/// Three-flag form; IsRequired keeps its default.
			/// </summary>
			public ExposureBiasColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}

			/// <summary>
			/// Four-flag form used by the step lists, in the order file attribute, set, required,
			/// negated; for example (true, false, false, false) sets only IsFileAttribute.
			/// </summary>
			public ExposureBiasColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}

			/// <summary>
			/// Returns a default-constructed instance, so the flags set by the other constructors
			/// are not copied.
			/// </summary>
			public override FileSystemVShellDB.AppendResult Clone()
			{
				return new ExposureBiasColumn<ItemType>();
			}

            /// <summary>
            /// Property is the literal that Append passes to PropertyOrField; changing one without
            /// the other sorts by a different member.
            /// </summary>
            public override String Name { get { return "GPSLatitude"; } }
            public override String Property { get { return "_2040888423"; } }
            /// <summary>
            /// The setter discards values; Apply chains through Successor.
            /// </summary>
            public override FileSystemVShellDB.AppendResult Next {
				get
				{
                    return null;
				}
				set {}
			}

			/// <summary>
			/// Chains like AttributesColumn.Apply: this key first, then each successor's key as a
			/// secondary key.
			/// </summary>
			public override void Apply<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool success)
			{
				FileSystemVShellDB.AppendResult next;
				this.Append(ref Enum, out next, out success);
				if(next.Successor != null && success == true)
					next.Successor.Apply(ref Enum, out success);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out FileSystemVShellDB.AppendResult result, out bool success)
			{
				Append<TElement>(ref Enum, default(System.Nullable<bool>), out result, out success);
			}

			/// <summary>
			/// Sorts by the member named in Property; the direction comes from ascending, or from
			/// DefaultAscending when it is null.
			/// </summary>
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out FileSystemVShellDB.AppendResult result, out bool success)
			{
				success = true;
				result = this;

				var __is_Ascending = ascending == null ? this.DefaultAscending : ascending.Value;

				// Shares the cached parameter with the other steps so that one lambda parameter
				// serves the whole chain.
				System.Linq.Expressions.ParameterExpression keyParameter = SortContext.CachedParameter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                // The cast gives null unless the parameter type is TElement and the member is a
                // String.
                System.Linq.Expressions.Expression<Func<TElement, String>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource == null ? keyParameter : SortContext.CachedMemberSource, "_2040888423"), keyParameter) as System.Linq.Expressions.Expression<Func<TElement, String>>);
                System.Func<TElement, String> compiledKeySelector = keySelector.Compile();

				// An ordered query gets ThenBy, any other query gets OrderBy, an ordered sequence
				// gets ThenBy with the delegate, and anything else gets OrderBy with the delegate.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				else if (Enum is System.Linq.IQueryable<TElement>)
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(keySelector);
					else
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keySelector);
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(compiledKeySelector);
					else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(compiledKeySelector);
				else
					if (__is_Ascending)
                        Enum = Enum.OrderBy(compiledKeySelector);
					else
						Enum = Enum.OrderByDescending(compiledKeySelector);
			}

			/// <summary>
			/// Takes an explicit parameter and member source; it also caches the parameter for
			/// later calls that omit one.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out FileSystemVShellDB.AppendResult result, out bool success)
			{
				success = true;
				result = this;

				var __is_Ascending = ascending == null ? this.DefaultAscending : ascending.Value;

				// Overwrites any previously cached parameter, which affects every step that later
				// reads SortContext.CachedParameter.
				SortContext.CachedParameter = parameter;
                System.Linq.Expressions.Expression<Func<TElement, String>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_2040888423"), parameter) as System.Linq.Expressions.Expression<Func<TElement, String>>);
                System.Func<TElement, String> compiledKeySelector = keySelector.Compile();

				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				else if (Enum is System.Linq.IQueryable<TElement>)
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(keySelector);
					else
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keySelector);
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(compiledKeySelector);
					else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(compiledKeySelector);
				else
					if (__is_Ascending)
                        Enum = Enum.OrderBy(compiledKeySelector);
					else
						Enum = Enum.OrderByDescending(compiledKeySelector);
			}

            /// <summary>
            /// Builds the same list as AttributesColumn.InitializeSteps, except that the base set
            /// lists AttributesColumn in place of this type.
            /// </summary>
            protected override void InitializeSteps()
			{
                System.Collections.Generic.List<FileSystemVShellDB.AppendResult> columns;
                FileSystemVShellDB.AppendResult column;
				columns = new System.Collections.Generic.List<FileSystemVShellDB.AppendResult>(new FileSystemVShellDB.AppendResult[]{ 
				new FileIdSortStep<ItemType>(false, false, false, false),
				new CameraModelSortStep<ItemType>(true, false, false, false),
				new CameraManufacturerColumn<ItemType>(true, false, false, false),
				new GpsAltitudeColumn<ItemType>(true, false, false, false),
				new AttributesColumn<ItemType>(true, false, false, false),
				new DefaultColumnSet<ItemType>(true, false, false, false),
				new FocalLengthColumn<ItemType>(true, false, false, false),
				new GpsLongitudeRefColumn<ItemType>(true, false, false, false),
				new GpsTimeStampColumn<ItemType>(true, false, false, false)
				});

				// Skipped together with the two groups below when FileSystemSyncView.IsInitialized
				// is false.
				if(FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					columns.AddRange(new FileSystemVShellDB.AppendResult[]{
						new EditMenuItem<ItemType>(true, false, false, false),
						new LensColumn<ItemType>(true, false, false, false),
                        new ExposureColumn<ItemType>(true, false, false, false),
                        new ApertureColumn<ItemType>(true, true, false, false), 
                        new IsoColumn<ItemType>(true, false, false, false), 
                        new ExportMenuItem<ItemType>(true, false, false, false), 
                        new PrintMenuItem<ItemType>(true, true, false, false), 
                        new CloseMenuItem<ItemType>(true, true, false, false)}
					);

				if(FileSystemVShellDB.FileSystemSyncView.IsInitialized)
 					columns.AddRange(new FileSystemVShellDB.AppendResult[]{
 						new DateTakenColumn<ItemType>(false, false, false, true),
						new FileSizeColumn<ItemType>(false, false, false, true),
                        new BookmarkItem<ItemType>(true, false, false, true), 
                        new ExtendedNameColumn<ItemType>(true, true, true, false), 
                        new ExtendedDateColumn<ItemType>(true, false, false, false), 
                        new ExtendedSizeColumn<ItemType>(true, true, false, true), 
                        new ExtendedTypeColumn<ItemType>(false, false, true, false), 
                        new ArtistColumn<ItemType>(false, false, true, false), 
                        new CopyrightColumn<ItemType>(false, false, false, false), 
                        new CompactLayout<ItemType>(true, true, true, false), 
                        new PreviewColumn<ItemType>(true, true, true, false), 
                        new ChecksumColumn<ItemType>(true, true, false, false), 
                        new ColumnItem<ItemType>(true, true, false, false), 
                        new LabelColumn<ItemType>(true, true, false, false), 
                        new ArchiveColumn<ItemType>(true, true, false, true)}					);


				if(FileSystemVShellDB.FileSystemSyncView.IsInitialized)
 					columns.AddRange(new FileSystemVShellDB.AppendResult[]{
 						new CopyableViewColumn<ItemType>(false, false, false)
					}
					);

				// Only when default sorting is enabled are the children reset and a GroupMarker
				// looked up.
				if(this.DisableDefaultSort == false)
				{
					foreach(FileSystemVShellDB.AppendResult item in columns)
					{
						column = item;
						column.DisableDefaultSort = false;
					}

					if(this.ColumnSource != null)
					{
						foreach(FileSystemVShellDB.AppendResult candidate in this.ColumnSource.Columns)
						{
							column = candidate;
							// Stops at the first GroupMarker found.
							if(column is  GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}

				// Items holds the list as it stands at this point, between 9 and 34 entries.
				this.Items = columns.ToArray();
			}
		}

		public partial class DefaultColumnSet<ItemType> : FileSystemVShellDB.AppendResult
		{
			/// <summary>
			/// Leaves the four flags at their defaults; Clone relies on this form.
			/// </summary>
			public DefaultColumnSet()
			{
			}

			/// <summary>
			/// IsRequired is not set by this form.
			/// </summary>
			public DefaultColumnSet(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}

			/// <summary>
			/// Both step lists above use this form with (true, false, false, false), which sets
			/// IsFileAttribute only.
			/// </summary>
			public DefaultColumnSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}

			/// <summary>
			/// Returns a new default instance, so the flags set through the constructors are not
			/// copied.
			/// </summary>
			public override FileSystemVShellDB.AppendResult Clone()
			{
				return new DefaultColumnSet<ItemType>();
			}

            /// <summary>
            /// Fixed display name and member name; Append sorts by the member whose name is the
            /// Property literal.
            /// </summary>
            public override String Name { get { return "GPSLatitudeRef"; } }
            public override String Property { get { return "__918808099"; } }
            /// <summary>
            /// Always null; the chain lives in Successor.
            /// </summary>
            public override FileSystemVShellDB.AppendResult Next {
				get
				{
                    return null;
				}
				set {}
			}

			/// <summary>
			/// Applies this key and then the successor's key, recursively, until a step has no
			/// Successor.
			/// </summary>
			public override void Apply<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool success)
			{
				FileSystemVShellDB.AppendResult next;
				this.Append(ref Enum, out next, out success);
				if(next.Successor != null && success == true)
					next.Successor.Apply(ref Enum, out success);
			}

			/// <summary>
			/// Delegates with a null direction, so DefaultAscending is used.
			/// </summary>
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out FileSystemVShellDB.AppendResult result, out bool success)
			{
				Append<TElement>(ref Enum, default(System.Nullable<bool>), out result, out success);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out FileSystemVShellDB.AppendResult result, out bool success)
			{
				success = true;
				result = this;

				// For example, ascending = false sorts descending even when DefaultAscending is
				// true.
				var __is_Ascending = ascending == null ? this.DefaultAscending : ascending.Value;

				// A new parameter is made only when SortContext has none cached.
				System.Linq.Expressions.ParameterExpression keyParameter = SortContext.CachedParameter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                // When CachedMemberSource is set, the key is read from that expression instead of
                // directly from the parameter.
                System.Linq.Expressions.Expression<Func<TElement, String>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource == null ? keyParameter : SortContext.CachedMemberSource, "__918808099"), keyParameter) as System.Linq.Expressions.Expression<Func<TElement, String>>);
                System.Func<TElement, String> compiledKeySelector = keySelector.Compile();

				// An already ordered query or sequence gets ThenBy so that earlier keys stay
				// primary; anything else starts a new OrderBy.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				else if (Enum is System.Linq.IQueryable<TElement>)
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(keySelector);
					else
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keySelector);
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(compiledKeySelector);
					else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(compiledKeySelector);
				else
					if (__is_Ascending)
                        Enum = Enum.OrderBy(compiledKeySelector);
					else
						Enum = Enum.OrderByDescending(compiledKeySelector);
			}

			/// <summary>
			/// Takes the parameter and member source from the caller instead of SortContext, then
			/// caches the parameter.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out FileSystemVShellDB.AppendResult result, out bool success)
			{
				success = true;
				result = this;

				var __is_Ascending = ascending == null ? this.DefaultAscending : ascending.Value;

				SortContext.CachedParameter = parameter;
                // The member is looked up on memberSource, so memberSource must produce an object
                // with a String member of this name.
                System.Linq.Expressions.Expression<Func<TElement, String>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__918808099"), parameter) as System.Linq.Expressions.Expression<Func<TElement, String>>);
                System.Func<TElement, String> compiledKeySelector = keySelector.Compile();

				// Uses the same four-way dispatch as the other overload.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				else if (Enum is System.Linq.IQueryable<TElement>)
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(keySelector);
					else
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keySelector);
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
					if (__is_Ascending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(compiledKeySelector);
					else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(compiledKeySelector);
				else
					if (__is_Ascending)
                        Enum = Enum.OrderBy(compiledKeySelector);
					else
						Enum = Enum.OrderByDescending(compiledKeySelector);
			}

		}
	}
	#endregion
 
	#endregion
}
