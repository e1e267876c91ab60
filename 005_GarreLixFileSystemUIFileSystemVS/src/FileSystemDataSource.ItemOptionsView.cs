/*
 * Exposes per-item options (a nullable IsReadOnly and Flag1 through Flag13) of a
 * FileSystemDataSource as WPF dependency properties and keeps them in step with the owner's
 * record. Each dependency property's change callback forwards the new value to the matching CLR
 * property while the record's IsSyncing is set. The Flag11 to Flag13 setters write into itemData
 * on the dispatcher thread, and only on a real change do they mark the Owner modified and set
 * IsRefreshing. Their getters prefer the record when the Owner is pinned, loading it from
 * Owner.Store by RecordKey if needed, and otherwise fall back to the dependency property's stored
 * value. Calls from other threads are marshalled synchronously through the Dispatcher at
 * Background priority.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.ComponentModel;
	using System.Linq.Expressions;
	using System.Threading;

	using GarreLix.FileSystem.Data;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using System.Windows.Threading;

	using System.Windows;


    public partial class FileSystemDataSource : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
		public partial class ItemOptionsView : DependencyObject
		{
			/// <summary>
			/// True only when a record is attached and that record, viewed as RecordBase, is
			/// pinned; a null itemData short-circuits to false before the cast is reached.
			/// </summary>
			public bool IsDataAvailable { get { return itemData != null && (itemData as RecordBase).IsPinned; } }

			#region DependencyProperty
			/// <summary>
			/// The default is null, meaning not set. The callback does nothing while Data is null,
			/// so values assigned before a record is attached stay only in the dependency property
			/// store.
			/// </summary>
			public static readonly DependencyProperty IsReadOnlyProperty =
				DependencyProperty.Register("IsReadOnly", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							// The callback is registered on ItemOptionsView only, so the as-cast
							// yields this instance; a null Data ends the callback before any
							// record is touched.
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							// IsSyncing is raised just before and lowered just after this
							// assignment, so the record is flagged as syncing exactly while the
							// CLR setter runs.
							q.IsReadOnly = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			/// <summary>
			/// Flag1 to Flag13 repeat the IsReadOnly pattern unchanged: nullable default, skip when
			/// Data is null, forward to the CLR property under IsSyncing.
			/// </summary>
			public static readonly DependencyProperty Flag1Property =
				DependencyProperty.Register("Flag1", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							q.Flag1 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			public static readonly DependencyProperty Flag2Property =
				DependencyProperty.Register("Flag2", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							q.Flag2 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			public static readonly DependencyProperty Flag3Property =
				DependencyProperty.Register("Flag3", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							q.Flag3 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			public static readonly DependencyProperty Flag4Property =
				DependencyProperty.Register("Flag4", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							q.Flag4 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			public static readonly DependencyProperty Flag5Property =
				DependencyProperty.Register("Flag5", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							q.Flag5 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			public static readonly DependencyProperty Flag6Property =
				DependencyProperty.Register("Flag6", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							q.Flag6 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			public static readonly DependencyProperty Flag7Property =
				DependencyProperty.Register("Flag7", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							q.Flag7 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			public static readonly DependencyProperty Flag8Property =
				DependencyProperty.Register("Flag8", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							q.Flag8 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			public static readonly DependencyProperty Flag9Property =
				DependencyProperty.Register("Flag9", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							q.Flag9 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			public static readonly DependencyProperty Flag10Property =
				DependencyProperty.Register("Flag10", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							q.Flag10 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			public static readonly DependencyProperty Flag11Property =
				DependencyProperty.Register("Flag11", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							// Flag11's setter writes only to itemData and never calls SetValue, so
							// this forwarding does not re-enter the change callback.
							q.Flag11 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			public static readonly DependencyProperty Flag12Property =
				DependencyProperty.Register("Flag12", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							q.Flag12 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);

			public static readonly DependencyProperty Flag13Property =
				DependencyProperty.Register("Flag13", typeof(bool?), typeof(ItemOptionsView),
					new UIPropertyMetadata(null,
						(obj, e) =>
						{
							var q = obj as ItemOptionsView; if (q.Data == null) return;
							(q.Data as RecordBase).IsSyncing = true;
							q.Flag13 = (bool?)e.NewValue;
							(q.Data as RecordBase).IsSyncing = false;
    })
				);
			#endregion

			#region .Properties
            /// <summary>
            /// Nullable option read from the record when possible and written back to it, marking
            /// the owner modified on change.
            /// </summary>
            public bool? Flag11
            {
				set
				{
					// The parameter v is ignored and the captured value is used, so one delegate
					// serves both the marshalled and the direct call.
					SendOrPostCallback d = (v) =>
					{
						// Lifted bool? comparison treats null, false and true as three distinct
						// states; for example a stored null and a new false counts as a change,
						// while an equal value leaves Owner.IsModified untouched.
						if (itemData.Flag11 != value)
						{
							itemData.Flag11 = value;
							// The owner is marked modified and a refresh requested only after the
							// record actually changed.
							Owner.IsModified = true;
							IsRefreshing = true;
						}
					};
					// Dispatcher.Invoke is synchronous: the calling thread blocks until the
					// dispatcher runs the write at Background priority, so the change is in place
					// when the setter returns.
					if (!Dispatcher.CheckAccess()) Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value });
					else d.Invoke(value);
				}

				get
				{
					// Receives the value from whichever branch runs.
					bool? result = null;
                    // Off-thread reads marshal the whole lookup, including any store load, onto
                    // the dispatcher thread; the one-element array supplies a null for the
                    // callback's unused parameter.
                    if (!Dispatcher.CheckAccess()) result = (bool?)Dispatcher.Invoke(new DispatcherOperationCallback((v) => {
					// The record is consulted only for pinned owners; unpinned ones always read
					// the dependency property.
					if (Owner.IsPinned)
					{
						if(itemData == null)
						{
							// Store may be null, and LoadFileRecord may return null; in either
							// case Owner.Data is left as it was.
							var q = Owner.Store?.LoadFileRecord(Owner.RecordKey);
							if (q != null) Owner.Data = q;
						}
						// itemData is tested again after the load attempt; if it is still null,
						// the read falls through to the dependency property.
						if(itemData != null) return itemData.Flag11;
					}
					// Fallback returns the value held in the dependency property, or null if it
					// was never set.
					return GetValue(Flag11Property) as bool?;
                    }), DispatcherPriority.Background, new object[1]);
                    else result = (bool?) new DispatcherOperationCallback((v) =>
					{
					// The same lookup runs inline when already on the dispatcher thread; both
					// copies must be kept identical when either is changed.
					if (Owner.IsPinned)
					{
						if(itemData == null)
						{
							var q = Owner.Store?.LoadFileRecord(Owner.RecordKey);
							if (q != null) Owner.Data = q;
						}
						if(itemData != null) return itemData.Flag11;
					}
					return GetValue(Flag11Property) as bool?;
                    }).Invoke(null);
					return result;
				}
			}

            /// <summary>
            /// Mirrors Flag11, reading and writing itemData.Flag12 and Flag12Property.
            /// </summary>
            public bool? Flag12
            {
				set
				{
					SendOrPostCallback d = (v) =>
					{
						if (itemData.Flag12 != value)
						{
							itemData.Flag12 = value;
							Owner.IsModified = true;
							// A refresh is requested here too only when the stored value actually
							// differed.
							IsRefreshing = true;
						}
					};
					if (!Dispatcher.CheckAccess()) Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value });
					else d.Invoke(value);
				}

				get
				{
					bool? result = null;
                    // As in Flag11, the off-thread lookup blocks the caller until the dispatcher
                    // has run it.
                    if (!Dispatcher.CheckAccess()) result = (bool?)Dispatcher.Invoke(new DispatcherOperationCallback((v) => {
					if (Owner.IsPinned)
					{
						if(itemData == null)
						{
							var q = Owner.Store?.LoadFileRecord(Owner.RecordKey);
							if (q != null) Owner.Data = q;
						}
						if(itemData != null) return itemData.Flag12;
					}
					return GetValue(Flag12Property) as bool?;
                    }), DispatcherPriority.Background, new object[1]);
                    else result = (bool?) new DispatcherOperationCallback((v) =>
					{
					if (Owner.IsPinned)
					{
						if(itemData == null)
						{
							var q = Owner.Store?.LoadFileRecord(Owner.RecordKey);
							if (q != null) Owner.Data = q;
						}
						if(itemData != null) return itemData.Flag12;
					}
					return GetValue(Flag12Property) as bool?;
                    }).Invoke(null);
					return result;
				}
			}

            /// <summary>
            /// Mirrors Flag11, reading and writing itemData.Flag13 and Flag13Property.
            /// </summary>
            public bool? Flag13
            {
				set
				{
					SendOrPostCallback d = (v) =>
					{
						if (itemData.Flag13 != value)
						{
							itemData.Flag13 = value;
							Owner.IsModified = true;
							IsRefreshing = true;
						}
					};
					if (!Dispatcher.CheckAccess()) Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value });
					else d.Invoke(value);
				}

				get
				{
					bool? result = null;
                    if (!Dispatcher.CheckAccess()) result = (bool?)Dispatcher.Invoke(new DispatcherOperationCallback((v) => {
					if (Owner.IsPinned)
					{
						if(itemData == null)
						{
							// Loading here happens on the dispatcher thread, whichever thread
							// called the getter.
							var q = Owner.Store?.LoadFileRecord(Owner.RecordKey);
							if (q != null) Owner.Data = q;
						}
						if(itemData != null) return itemData.Flag13;
					}
					return GetValue(Flag13Property) as bool?;
                    }), DispatcherPriority.Background, new object[1]);
                    else result = (bool?) new DispatcherOperationCallback((v) =>
					{
					if (Owner.IsPinned)
					{
						if(itemData == null)
						{
							var q = Owner.Store?.LoadFileRecord(Owner.RecordKey);
							if (q != null) Owner.Data = q;
						}
						if(itemData != null) return itemData.Flag13;
					}
					return GetValue(Flag13Property) as bool?;
                    }).Invoke(null);
					// The result is the record's value, the dependency property's value, or null.
					return result;
				}
			}
			#endregion
		}
    }
}
#pragma warning restore 1591
