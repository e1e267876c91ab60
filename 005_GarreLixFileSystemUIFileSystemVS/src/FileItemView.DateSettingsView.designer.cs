namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	
	public partial class FileItemView : global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged {
		
		public partial class DateSettingsView : global::System.Windows.DependencyObject {
            public static readonly global::System.Windows.DependencyProperty FirstDateProperty = global::System.Windows.DependencyProperty.Register("FirstDate", typeof(global::System.Nullable<global::System.DateTime>), typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.DateSettingsView), new global::System.Windows.UIPropertyMetadata(default(global::System.Nullable<global::System.DateTime>), delegate(global::System.Windows.DependencyObject obj, global::System.Windows.DependencyPropertyChangedEventArgs e) 
						{
							global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.DateSettingsView obj2 = obj as global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.DateSettingsView;
							if (obj2.DataSource == null)
							{
								return;
							}
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj2.DataSource).IsUpdating = true;
							obj2.FirstDate = (global::System.Nullable<global::System.DateTime>)e.NewValue;
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj2.DataSource).IsUpdating = false;
						}));
            
            public static readonly global::System.Windows.DependencyProperty ModifiedDateProperty = global::System.Windows.DependencyProperty.Register("ModifiedDate", typeof(global::System.Nullable<global::System.DateTime>), typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.DateSettingsView), new global::System.Windows.UIPropertyMetadata(default(global::System.Nullable<global::System.DateTime>), delegate(global::System.Windows.DependencyObject obj, global::System.Windows.DependencyPropertyChangedEventArgs e) 
						{
							global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.DateSettingsView obj2 = obj as global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.DateSettingsView;
							if (obj2.DataSource == null)
							{
								return;
							}
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj2.DataSource).IsUpdating = true;
							obj2.ModifiedDate = (global::System.Nullable<global::System.DateTime>)e.NewValue;
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj2.DataSource).IsUpdating = false;
						}));
            
            public static readonly global::System.Windows.DependencyProperty AccessedDateProperty = global::System.Windows.DependencyProperty.Register("AccessedDate", typeof(global::System.Nullable<global::System.DateTime>), typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.DateSettingsView), new global::System.Windows.UIPropertyMetadata(default(global::System.Nullable<global::System.DateTime>), delegate(global::System.Windows.DependencyObject obj, global::System.Windows.DependencyPropertyChangedEventArgs e) 
						{
							global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.DateSettingsView obj2 = obj as global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.DateSettingsView;
							if (obj2.DataSource == null)
							{
								return;
							}
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj2.DataSource).IsUpdating = true;
							obj2.AccessedDate = (global::System.Nullable<global::System.DateTime>)e.NewValue;
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj2.DataSource).IsUpdating = false;
						}));
            
            public static readonly global::System.Windows.DependencyProperty SizeProperty = global::System.Windows.DependencyProperty.Register("Size", typeof(global::System.Nullable<long>), typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.DateSettingsView), new global::System.Windows.UIPropertyMetadata(default(global::System.Nullable<long>), delegate(global::System.Windows.DependencyObject obj, global::System.Windows.DependencyPropertyChangedEventArgs e) 
						{
							global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.DateSettingsView obj2 = obj as global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.DateSettingsView;
							if (obj2.DataSource == null)
							{
								return;
							}
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj2.DataSource).IsUpdating = true;
							obj2.Size = (global::System.Nullable<long>)e.NewValue;
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj2.DataSource).IsUpdating = false;
						}));

            private void OnItemPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry item;
                global::System.Threading.SendOrPostCallback callback;
                item = (sender as global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry);
                if (((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(item)).IsUpdating)
                    return;
                callback = delegate(object v) 
							{
								string propertyName = e.PropertyName;
								if (propertyName != null)
								{
									System.Nullable<global::System.DateTime> a;
									System.Nullable<global::System.DateTime> b;
									bool flag;
									System.Nullable<global::System.Int64> c;
									System.Nullable<global::System.Int64> d;
									bool flag6;
									switch (propertyName)
									{
										case "FirstDate":
											a = (System.Nullable<global::System.DateTime>)GetValue(FirstDateProperty);
											b = ConvertKind(currentItem.FirstDate, true);
											flag = (a != b);
											if (flag)
											{
												SetValue(FirstDateProperty, ConvertKind(currentItem.FirstDate, true));
											}
											break;
										case "UpdatedOn":
											a = (System.Nullable<global::System.DateTime>)GetValue(ModifiedDateProperty);
											b = ConvertKind(currentItem.UpdatedOn, true);
											flag = (a != b);
											if (flag)
											{
												SetValue(ModifiedDateProperty, ConvertKind(currentItem.UpdatedOn, true));
											}
											break;
										case "CreatedOn":
											a = (System.Nullable<global::System.DateTime>)GetValue(AccessedDateProperty);
											b = ConvertKind(currentItem.CreatedOn, true);
											flag = (a != b);
											if (flag)
											{
												SetValue(AccessedDateProperty, ConvertKind(currentItem.CreatedOn, true));
											}
											break;
										case "Length":
											c = (System.Nullable<global::System.Int64>)GetValue(SizeProperty);
											d = currentItem.Length;
											flag6 = (c.GetValueOrDefault() != d.GetValueOrDefault() || c == null != (d == null));
											if (flag6)
											{
												SetValue(SizeProperty, currentItem.Length);
											}
											break;
									}
								}
							};
                if ((!(this.Dispatcher.CheckAccess())))
                {
                    this.Dispatcher.Invoke(callback, global::System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                }
                else
                {
                    callback(null);
                }
            }

            public global::System.Nullable<global::System.DateTime> CreatedDate
            {
                get
                {
                    return Owner.ModifiedDate;
                }
                set
                {
                    Owner.SetValue(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.ModifiedDateProperty, value);
                }
            }

			public global::System.Nullable<global::System.DateTime> FirstDate
            {
                get
                {
                    global::System.Windows.Threading.DispatcherOperationCallback callback = delegate(object v)
                    {
                        if (Owner.IsPinned)
                        {
                           if ((currentItem == null)) {global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry i = Owner.Repository?.FindRecord(Owner.EntryId); if ((!(i == null))) {Owner.DataContext = i;}}
                            if ((currentItem != null))
                            {
                                return ConvertKind(currentItem.FirstDate, true);
                            }
                        }
                        return GetValue(FirstDateProperty);
                    };
                    if ((!this.Dispatcher.CheckAccess()))
                    {
                        return (global::System.Nullable<global::System.DateTime>)this.Dispatcher.Invoke(callback, global::System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                    }
                    return (global::System.Nullable<global::System.DateTime>)callback(null);
                }
                set
                {
                    if ((!this.Dispatcher.CheckAccess()))
                    {
                        this.Dispatcher.Invoke(
                                new global::System.Threading.SendOrPostCallback((object v) =>
								{
									 if (((currentItem.FirstDate.HasValue != value.HasValue) 
												|| ((value.HasValue && (currentItem.FirstDate.Value != value.Value)))))
									{
										((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordBase2)currentItem).CreatedDate = ConvertKind(value, false);
										Owner.IsEntityChanged = true;
										suppressNotifications = true;
									}
								}), 
                                global::System.Windows.Threading.DispatcherPriority.Background, 
                                new object[] { value });
                    }
                    else
                    {
						if (((currentItem.FirstDate.HasValue != value.HasValue) 
									|| ((value.HasValue && (currentItem.FirstDate.Value != value.Value)))))
						{
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordBase2)currentItem).CreatedDate = ConvertKind(value, false);
							Owner.IsEntityChanged = true;
							suppressNotifications = true;
						}
                    }
                }
            }

			public global::System.Nullable<global::System.DateTime> ModifiedDate
            {
                get
                {
                    global::System.Windows.Threading.DispatcherOperationCallback callback = delegate(object v)
                    {
                        if (Owner.IsPinned)
                        {
                           if ((currentItem == null)) {global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry i = Owner.Repository?.FindRecord(Owner.EntryId); if ((!(i == null))) {Owner.DataContext = i;}}
                            if ((currentItem != null))
                            {
                                return ConvertKind(currentItem.UpdatedOn, true);
                            }
                        }
                        return GetValue(ModifiedDateProperty);
                    };
                    if ((!this.Dispatcher.CheckAccess()))
                    {
                        return (global::System.Nullable<global::System.DateTime>)this.Dispatcher.Invoke(callback, global::System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                    }
                    return (global::System.Nullable<global::System.DateTime>)callback(null);
                }
                set
                {
                    if ((!this.Dispatcher.CheckAccess()))
                    {
                        this.Dispatcher.Invoke(
                                new global::System.Threading.SendOrPostCallback((object v) =>
								{
									 if (((currentItem.UpdatedOn.HasValue != value.HasValue) 
												|| ((value.HasValue && (currentItem.UpdatedOn.Value != value.Value)))))
									{
										((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordBase2)currentItem).ExpiryDate = ConvertKind(value, false);
										Owner.IsEntityChanged = true;
										suppressNotifications = true;
									}
								}), 
                                global::System.Windows.Threading.DispatcherPriority.Background, 
                                new object[] { value });
                    }
                    else
                    {
						if (((currentItem.UpdatedOn.HasValue != value.HasValue) 
									|| ((value.HasValue && (currentItem.UpdatedOn.Value != value.Value)))))
						{
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordBase2)currentItem).ExpiryDate = ConvertKind(value, false);
							Owner.IsEntityChanged = true;
							suppressNotifications = true;
						}
                    }
                }
            }

			public global::System.Nullable<global::System.DateTime> AccessedDate
            {
                get
                {
                    global::System.Windows.Threading.DispatcherOperationCallback callback = delegate(object v)
                    {
                        if (Owner.IsPinned)
                        {
                           if ((currentItem == null)) {global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry i = Owner.Repository?.FindRecord(Owner.EntryId); if ((!(i == null))) {Owner.DataContext = i;}}
                            if ((currentItem != null))
                            {
                                return ConvertKind(currentItem.CreatedOn, true);
                            }
                        }
                        return GetValue(AccessedDateProperty);
                    };
                    if ((!this.Dispatcher.CheckAccess()))
                    {
                        return (global::System.Nullable<global::System.DateTime>)this.Dispatcher.Invoke(callback, global::System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                    }
                    return (global::System.Nullable<global::System.DateTime>)callback(null);
                }
                set
                {
                    if ((!this.Dispatcher.CheckAccess()))
                    {
                        this.Dispatcher.Invoke(
                                new global::System.Threading.SendOrPostCallback((object v) =>
								{
									 if (((currentItem.CreatedOn.HasValue != value.HasValue) 
												|| ((value.HasValue && (currentItem.CreatedOn.Value != value.Value)))))
									{
										((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordBase2)currentItem).CreatedOn = ConvertKind(value, false);
										Owner.IsEntityChanged = true;
										suppressNotifications = true;
									}
								}), 
                                global::System.Windows.Threading.DispatcherPriority.Background, 
                                new object[] { value });
                    }
                    else
                    {
						if (((currentItem.CreatedOn.HasValue != value.HasValue) 
									|| ((value.HasValue && (currentItem.CreatedOn.Value != value.Value)))))
						{
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordBase2)currentItem).CreatedOn = ConvertKind(value, false);
							Owner.IsEntityChanged = true;
							suppressNotifications = true;
						}
                    }
                }
            }

			public global::System.Nullable<long> Size
            {
                get
                {
                    global::System.Windows.Threading.DispatcherOperationCallback callback = delegate(object v)
                    {
                        if (Owner.IsPinned)
                        {
                           if ((currentItem == null)) {global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry i = Owner.Repository?.FindRecord(Owner.EntryId); if ((!(i == null))) {Owner.DataContext = i;}}
                            if ((currentItem != null))
                            {
                                return currentItem.Length;
                            }
                        }
                        return GetValue(SizeProperty);
                    };
                    if ((!this.Dispatcher.CheckAccess()))
                    {
                        return (global::System.Nullable<long>)this.Dispatcher.Invoke(callback, global::System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                    }
                    return (global::System.Nullable<long>)callback(null);
                }
                set
                {
                    if ((!this.Dispatcher.CheckAccess()))
                    {
                        this.Dispatcher.Invoke(
                                new global::System.Threading.SendOrPostCallback((object v) =>
								{
									 if (((currentItem.Length.HasValue != value.HasValue) 
												|| ((value.HasValue && (currentItem.Length.Value != value.Value)))))
									{
										((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordBase2)currentItem).FileSize = (long)value;
										Owner.IsEntityChanged = true;
										suppressNotifications = true;
									}
								}), 
                                global::System.Windows.Threading.DispatcherPriority.Background, 
                                new object[] { value });
                    }
                    else
                    {
						if (((currentItem.Length.HasValue != value.HasValue) 
									|| ((value.HasValue && (currentItem.Length.Value != value.Value)))))
						{
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordBase2)currentItem).FileSize = (long)value;
							Owner.IsEntityChanged = true;
							suppressNotifications = true;
						}
                    }
                }
            }
            
            private global::System.DateTime ConvertKind(global::System.DateTime dt, bool frm)
            {
                if (frm)
                {
                    if ((dt.Kind != global::System.DateTimeKind.Utc))
                        return global::System.DateTime.SpecifyKind(dt, global::System.DateTimeKind.Utc);
                    return dt;
                }
                else
                {
                    if ((dt.Kind != global::System.DateTimeKind.Unspecified))
                        return global::System.DateTime.SpecifyKind(dt, global::System.DateTimeKind.Unspecified);
                    return dt;
                }
            }
            
            private global::System.Nullable<global::System.DateTime> ConvertKind(global::System.Nullable<global::System.DateTime> dt, bool frm)
            {
                if ((dt == null))
                    return dt;
                return new global::System.Nullable<global::System.DateTime>(ConvertKind(dt.Value, frm));
            }
            
            public bool IsItemReady
            {
                get
                {
                    return ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(currentItem)).IsPinned;
                }
            }
		}
		
		public class ShellRecordProxy : global::System.Windows.DependencyObject {
            public static readonly global::System.Windows.DependencyProperty ItemCountProperty = global::System.Windows.DependencyProperty.Register("ItemCount", typeof(global::System.Int32), typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.ShellRecordProxy), new global::System.Windows.UIPropertyMetadata(default(global::System.Int32), delegate(global::System.Windows.DependencyObject obj, global::System.Windows.DependencyPropertyChangedEventArgs e) 
						{
							global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.ShellRecordProxy obj2 = obj as global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.ShellRecordProxy;
							if (obj2.Item == null)
							{
								return;
							}
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj2.Item).IsUpdating = true;
							obj2.ItemCount = (global::System.Int32)e.NewValue;
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj2.Item).IsUpdating = false;
						}));
            
            private global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView owner = null;

            private global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry currentItem = null;

            private global::System.ComponentModel.PropertyChangedEventHandler _delChanged = null;

            public ShellRecordProxy()
            {
                this._delChanged = new global::System.ComponentModel.PropertyChangedEventHandler(this.OnItemPropertyChanged);
            }

            public ShellRecordProxy(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView ownerView)
            {
                this._delChanged = new global::System.ComponentModel.PropertyChangedEventHandler(this.OnItemPropertyChanged);
                this.Owner = ownerView;
            }

            public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner
            {
                get
                {
                    return this.owner;
                }
                set
                {
                    this.owner = value;
                }
            }

            public global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Item
            {
                get
                {
                    return this.currentItem;
                }
                set
                {
                    if ((value == this.currentItem))
                        return;
                    if ((this.currentItem != null))
                        this.currentItem.PropertyChanged -= this._delChanged;
                    this.currentItem = null;
                    if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == false))
                    {
                        if ((value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry))
                        {
                            this.currentItem = (value as global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry);
                            if ((this.currentItem != null))
                                this.currentItem.PropertyChanged += this._delChanged;
                            this.UpdateItemBinding(value);
                        }
                    }
                    else
                    {
                        if ((value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem))
                        {
                            this.currentItem = (value as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem);
                            if ((this.currentItem != null))
                                this.currentItem.PropertyChanged += this._delChanged;
                            this.UpdateItemBinding(value);
                        }
                    }
                    if ((this.currentItem == null))
                        this.UpdateItemBinding(null);
                }
            }

            protected void UpdateItemBinding(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry value)
            {
                global::System.Threading.SendOrPostCallback callback;
                if ((value == null))
                {
                    callback = delegate(object v) 
							{
								this.ClearValue(ItemCountProperty);
							};
                    if ((!(this.Dispatcher.CheckAccess())))
                    {
                        this.Dispatcher.Invoke(callback, global::System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                    }
                    else
                    {
                        callback(null);
                    }
                }
                else
                {
                    callback = delegate(object v) 
							{
								this.SetValue(ItemCountProperty, this.currentItem.SortKey);
							};
                    if ((!(this.Dispatcher.CheckAccess())))
                    {
                        this.Dispatcher.Invoke(callback, global::System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                    }
                    else
                    {
                        callback(null);
                    }
                }
                this.Owner.IsEntityChanged = false;
            }

            private void OnItemPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry item;
                global::System.Threading.SendOrPostCallback callback;
                item = (sender as global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry);
                if (((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(item)).IsUpdating)
                    return;
                callback = delegate(object v) 
							{
								string propertyName = e.PropertyName;
								if (propertyName != null)
								{
									switch (propertyName)
									{
										case "SortKey":
											int num = (int)GetValue(ItemCountProperty);
											int num2 = this.currentItem.SortKey;
											if (num != num2)
											{
												SetValue(ItemCountProperty, this.currentItem.SortKey);
											}
											break;
									}
								}
							};
                if ((!(this.Dispatcher.CheckAccess())))
                {
                    this.Dispatcher.Invoke(callback, global::System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                }
                else
                {
                    callback(null);
                }
            }

			public global::System.Int32 ItemCount
            {
                get
                {
                    global::System.Windows.Threading.DispatcherOperationCallback callback = delegate(object v)
                    {
                        if (Owner.IsPinned)
                        {
                           if ((currentItem == null)) {global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry i = Owner.Repository?.FindRecord(Owner.EntryId); if ((!(i == null))) {Owner.DataContext = i;}}
                            if ((currentItem != null))
                            {
                                return currentItem.SortKey;
                            }
                        }
                        return GetValue(ItemCountProperty);
                    };
                    if ((!this.Dispatcher.CheckAccess()))
                    {
                        return (global::System.Int32)this.Dispatcher.Invoke(callback, global::System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                    }
                    return (global::System.Int32)callback(null);
                }
                set
                {
                    if ((!this.Dispatcher.CheckAccess()))
                    {
                        this.Dispatcher.Invoke(
                                new global::System.Threading.SendOrPostCallback((object v) =>
								{
									if ((currentItem.SortKey != value))
									{
										((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordBase2)currentItem).Priority = value;
										Owner.IsEntityChanged = true;
										suppressNotifications = true;
									}
								}), 
                                global::System.Windows.Threading.DispatcherPriority.Background, 
                                new object[] { value });
                    }
                    else
                    {
						if ((currentItem.SortKey != value))
						{
							((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordBase2)currentItem).Priority = value;
							Owner.IsEntityChanged = true;
							suppressNotifications = true;
						}
                    }
                }
            }
            
            public bool IsItemReady
            {
                get
                {
                    return ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(currentItem)).IsPinned;
                }
            }
		}
	}
}
