namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	using System.Threading;
	using System.Windows;
	using System.Windows.Threading;

	public  partial class FileSystemDataSource : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
        protected static readonly DependencyPropertyKey IdentifierPropertyKey = DependencyProperty.RegisterReadOnly("Identifier", typeof(System.String), typeof(FileSystemDataSource), new UIPropertyMetadata(("Folder")));
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(ContentMode), typeof(FileSystemDataSource), new UIPropertyMetadata((ContentMode.Normal)));
        public static bool IsRefreshing = false;
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(FileSystemDataSource), new UIPropertyMetadata((false)));
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(FileSystemDataSource), new UIPropertyMetadata((false)));
        private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(System.String), typeof(FileSystemDataSource), new UIPropertyMetadata((null)));
        public static readonly DependencyProperty PathProperty = DependencyProperty.Register("Path", typeof(System.String), typeof(FileSystemDataSource), new UIPropertyMetadata((null), (DependencyObject obj, DependencyPropertyChangedEventArgs e) => {FileSystemDataSource d = obj as FileSystemDataSource;if (null == d.Data) return;((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.Data).IsSyncing = true;d.Path = (System.String)e.NewValue;((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.Data).IsSyncing = false;}));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(System.String), typeof(FileSystemDataSource), new UIPropertyMetadata((null), (DependencyObject obj, DependencyPropertyChangedEventArgs e) => {FileSystemDataSource d = obj as FileSystemDataSource;if (null == d.Data) return;((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.Data).IsSyncing = true;d.Description = (System.String)e.NewValue;((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.Data).IsSyncing = false;}));
        public static readonly DependencyProperty DisplayName2Property = DependencyProperty.Register("DisplayName2", typeof(System.String), typeof(FileSystemDataSource), new UIPropertyMetadata((null), (DependencyObject obj, DependencyPropertyChangedEventArgs e) => {FileSystemDataSource d = obj as FileSystemDataSource;if (null == d.Data) return;((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.Data).IsSyncing = true;d.DisplayName2 = (System.String)e.NewValue;((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.Data).IsSyncing = false;}));
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(System.Nullable<bool>), typeof(FileSystemDataSource), new UIPropertyMetadata((default(System.Nullable<bool>))));
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(System.Nullable<Int64>), typeof(FileSystemDataSource), new UIPropertyMetadata((default(System.Nullable<Int64>)), (DependencyObject obj, DependencyPropertyChangedEventArgs e) => {FileSystemDataSource d = obj as FileSystemDataSource;if (null == d.Data) return;((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.Data).IsSyncing = true;d.Size = (System.Nullable<Int64>)e.NewValue;((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.Data).IsSyncing = false;}));
        public static readonly DependencyProperty CompressedSizeProperty = DependencyProperty.Register("CompressedSize", typeof(System.Nullable<Int64>), typeof(FileSystemDataSource), new UIPropertyMetadata((default(System.Nullable<Int64>)), (DependencyObject obj, DependencyPropertyChangedEventArgs e) => {FileSystemDataSource d = obj as FileSystemDataSource;if (null == d.Data) return;((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.Data).IsSyncing = true;d.CompressedSize = (System.Nullable<Int64>)e.NewValue;((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.Data).IsSyncing = false;}));
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(FileSystemDataSource), new UIPropertyMetadata((false)));
        public static readonly DependencyProperty ModifiedProperty = DependencyProperty.Register("Modified", typeof(System.Nullable<System.DateTime>), typeof(FileSystemDataSource), new UIPropertyMetadata((default(System.Nullable<System.DateTime>))));
        /// <summary>
		/// Mirrors the values of the record of a FileSystemDataSource for the UI.
		/// </summary>
		public partial class ItemOptionsView :  DependencyObject
		{
			#region Data
            private FileSystemDataSource owner = null;
			private PropertyChangedEventHandler _delChanged = null;
        	private GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 itemData = null;
			#endregion

			#region Constructors & Destructor

			/// <summary>Constructor of the class. </summary>
			public ItemOptionsView()
			{
				_delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnRecordPropertyChanged);
			}

			/// <summary>Constructor of the class with an owner. The instance is taken as the owner and the actual context of the values to work upon the database</summary>
			public ItemOptionsView(FileSystemDataSource dataSource)
			{
				_delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnRecordPropertyChanged);
                Owner = dataSource;
			}
			#endregion

			#region Properties
            /// <summary>
            /// Gets or sets the data source on which this instance is working
            /// </summary>
            public FileSystemDataSource Owner
            {
                get { return this.owner; }
                set { this.owner = value; }
            }

			public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 Data
			{
				get { return this.itemData; }
				set 
				{
					if (value != this.itemData && (null == value || (FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer : value is GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)))
					{
						if (null != this.itemData)
							this.itemData.PropertyChanged -= _delChanged;
						this.itemData = null;
						if (!FileSystemSyncView.IsInitialized)
						{
							if(value is GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)
							{
								this.itemData = value as GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord;
								if (null != this.itemData)
									this.itemData.PropertyChanged += _delChanged;

							this.UpdateFromData(value);}
						}
						else
						{
							if(value is GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)
							{
								this.itemData = value as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer;
								if (null != this.itemData)
									this.itemData.PropertyChanged += _delChanged;

							this.UpdateFromData(value);}
						}
						if (null == this.itemData)
							this.UpdateFromData(null);
					}
				}
				 
			}


			protected void UpdateFromData(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 value)
			{
				if (null != value)
				{
					SendOrPostCallback _delPropValue = delegate(object v) 
					{
                        SetValue(IsReadOnlyProperty, this.itemData.IsReadOnly);
                        SetValue(Flag1Property, this.itemData.Flag1);
                        SetValue(Flag2Property, this.itemData.Flag2);
                        SetValue(Flag3Property, this.itemData.Flag3);
                        SetValue(Flag4Property, this.itemData.Flag4);
                        SetValue(Flag5Property, this.itemData.Flag5);
                        SetValue(Flag6Property, this.itemData.Flag6);
                        SetValue(Flag7Property, this.itemData.Flag7);
                        SetValue(Flag8Property, this.itemData.Flag8);
                        SetValue(Flag9Property, this.itemData.Flag9);
                        SetValue(Flag10Property, this.itemData.Flag10);
                        SetValue(Flag11Property, this.itemData.Flag11);
                        SetValue(Flag12Property, this.itemData.Flag12);
                        SetValue(Flag13Property, this.itemData.Flag13);
                    };

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delPropValue
							,new object[] { });
					else
						_delPropValue(null);
                }
				else
				{
					SendOrPostCallback _delClearValue = delegate(object v) 
					{
                        ClearValue(IsReadOnlyProperty);
                        ClearValue(Flag1Property);
                        ClearValue(Flag2Property);
                        ClearValue(Flag3Property);
                        ClearValue(Flag4Property);
                        ClearValue(Flag5Property);
                        ClearValue(Flag6Property);
                        ClearValue(Flag7Property);
                        ClearValue(Flag8Property);
                        ClearValue(Flag9Property);
                        ClearValue(Flag10Property);
                        ClearValue(Flag11Property);
                        ClearValue(Flag12Property);
                        ClearValue(Flag13Property);
                    };

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delClearValue
							,new object[] { });
					else
						_delClearValue(null);
                }
				this.Owner.IsLoadPending = false;
            }


#endregion

			#region DataContext Changed Delegate
			void OnRecordPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18;
                if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)record).IsSyncing)
					return;
				
				SendOrPostCallback _delCallBack= delegate(object v) 
				{
                    switch (e.PropertyName)
                    {
                        case ("IsReadOnly"):
                        {
                            SetValue(IsReadOnlyProperty, this.itemData.IsReadOnly);
                            break;
                        }
                        case ("Flag1"):
                        {
                            SetValue(Flag1Property, this.itemData.Flag1);
                            break;
                        }
                        case ("Flag2"):
                        {
                            SetValue(Flag2Property, this.itemData.Flag2);
                            break;
                        }
                        case ("Flag3"):
                        {
                            SetValue(Flag3Property, this.itemData.Flag3);
                            break;
                        }
                        case ("Flag4"):
                        {
                            SetValue(Flag4Property, this.itemData.Flag4);
                            break;
                        }
                        case ("Flag5"):
                        {
                            SetValue(Flag5Property, this.itemData.Flag5);
                            break;
                        }
                        case ("Flag6"):
                        {
                            SetValue(Flag6Property, this.itemData.Flag6);
                            break;
                        }
                        case ("Flag7"):
                        {
                            SetValue(Flag7Property, this.itemData.Flag7);
                            break;
                        }
                        case ("Flag8"):
                        {
                            SetValue(Flag8Property, this.itemData.Flag8);
                            break;
                        }
                        case ("Flag9"):
                        {
                            SetValue(Flag9Property, this.itemData.Flag9);
                            break;
                        }
                        case ("Flag10"):
                        {
                            SetValue(Flag10Property, this.itemData.Flag10);
                            break;
                        }
                        case ("Flag11"):
                        {
                            SetValue(Flag11Property, this.itemData.Flag11);
                            break;
                        }
                        case ("Flag12"):
                        {
                            SetValue(Flag12Property, this.itemData.Flag12);
                            break;
                        }
                        case ("Flag13"):
                        {
                            SetValue(Flag13Property, this.itemData.Flag13);
                            break;
                        }
                    }
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(
						System.Windows.Threading.DispatcherPriority.Background						, _delCallBack, new object[]{ });
				else
					_delCallBack(null);

            }
			#endregion

            public bool IsVisible
            {
                get
                {
                    return (bool)this.Owner.IsVisible;
                }
                set
                {
                    this.Owner.SetValue(FileSystemDataSource.IsVisibleProperty, value);
                }
            }
            #region IsReadOnly
			public System.Nullable<bool> IsReadOnly
			{
				get
				{
                	DispatcherOperationCallback _del = delegate(object v)
				    {
						if (this.Owner.IsDataAvailable)
                        {
                            if (null == itemData)
                            {
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record = this.Owner.RecordSource?.FindRecord(this.Owner.RecordKey);
                                if (null != record)
                                    this.Owner.Data = record;
                            }
                            if (null != itemData)
                                return itemData.IsReadOnly;
                        }
						return (System.Nullable<bool>) GetValue(IsReadOnlyProperty);
                	};
				
					if(!this.Dispatcher.CheckAccess())
						return (System.Nullable<bool>) this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							, _del
							, new object[]{ });
					else
						return (System.Nullable<bool>)_del(null);

				}

				set
				{
					SendOrPostCallback _delValue = delegate(object v) 
					{
						SetValue(IsReadOnlyProperty, value);
					};

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delValue
							,new object[] { value});
					else
						_delValue(value);
					
				}
			}
			#endregion

			#region Flag1
			public System.Nullable<bool> Flag1
			{
				get
				{
                	DispatcherOperationCallback _del = delegate(object v)
				    {
						if (this.Owner.IsDataAvailable)
                        {
                            if (null == itemData)
                            {
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record = this.Owner.RecordSource?.FindRecord(this.Owner.RecordKey);
                                if (null != record)
                                    this.Owner.Data = record;
                            }
                            if (null != itemData)
                                return itemData.Flag1;
                        }
						return (System.Nullable<bool>) GetValue(Flag1Property);
                	};
				
					if(!this.Dispatcher.CheckAccess())
						return (System.Nullable<bool>) this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							, _del
							, new object[]{ });
					else
						return (System.Nullable<bool>)_del(null);

				}

				set
				{
					SendOrPostCallback _delValue = delegate(object v) 
					{
						SetValue(Flag1Property, value);
					};

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delValue
							,new object[] { value});
					else
						_delValue(value);
					
				}
			}
			#endregion

			#region Flag2
			public System.Nullable<bool> Flag2
			{
				get
				{
                	DispatcherOperationCallback _del = delegate(object v)
				    {
						if (this.Owner.IsDataAvailable)
                        {
                            if (null == itemData)
                            {
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record = this.Owner.RecordSource?.FindRecord(this.Owner.RecordKey);
                                if (null != record)
                                    this.Owner.Data = record;
                            }
                            if (null != itemData)
                                return itemData.Flag2;
                        }
						return (System.Nullable<bool>) GetValue(Flag2Property);
                	};
				
					if(!this.Dispatcher.CheckAccess())
						return (System.Nullable<bool>) this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							, _del
							, new object[]{ });
					else
						return (System.Nullable<bool>)_del(null);

				}

				set
				{
					SendOrPostCallback _delValue = delegate(object v) 
					{
						SetValue(Flag2Property, value);
					};

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delValue
							,new object[] { value});
					else
						_delValue(value);
					
				}
			}
			#endregion

			#region Flag3
			public System.Nullable<bool> Flag3
			{
				get
				{
                	DispatcherOperationCallback _del = delegate(object v)
				    {
						if (this.Owner.IsDataAvailable)
                        {
                            if (null == itemData)
                            {
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record = this.Owner.RecordSource?.FindRecord(this.Owner.RecordKey);
                                if (null != record)
                                    this.Owner.Data = record;
                            }
                            if (null != itemData)
                                return itemData.Flag3;
                        }
						return (System.Nullable<bool>) GetValue(Flag3Property);
                	};
				
					if(!this.Dispatcher.CheckAccess())
						return (System.Nullable<bool>) this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							, _del
							, new object[]{ });
					else
						return (System.Nullable<bool>)_del(null);

				}

				set
				{
					SendOrPostCallback _delValue = delegate(object v) 
					{
						SetValue(Flag3Property, value);
					};

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delValue
							,new object[] { value});
					else
						_delValue(value);
					
				}
			}
			#endregion

			#region Flag4
			public System.Nullable<bool> Flag4
			{
				get
				{
                	DispatcherOperationCallback _del = delegate(object v)
				    {
						if (this.Owner.IsDataAvailable)
                        {
                            if (null == itemData)
                            {
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record = this.Owner.RecordSource?.FindRecord(this.Owner.RecordKey);
                                if (null != record)
                                    this.Owner.Data = record;
                            }
                            if (null != itemData)
                                return itemData.Flag4;
                        }
						return (System.Nullable<bool>) GetValue(Flag4Property);
                	};
				
					if(!this.Dispatcher.CheckAccess())
						return (System.Nullable<bool>) this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							, _del
							, new object[]{ });
					else
						return (System.Nullable<bool>)_del(null);

				}

				set
				{
					SendOrPostCallback _delValue = delegate(object v) 
					{
						SetValue(Flag4Property, value);
					};

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delValue
							,new object[] { value});
					else
						_delValue(value);
					
				}
			}
			#endregion

			#region Flag5
			public System.Nullable<bool> Flag5
			{
				get
				{
                	DispatcherOperationCallback _del = delegate(object v)
				    {
						if (this.Owner.IsDataAvailable)
                        {
                            if (null == itemData)
                            {
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record = this.Owner.RecordSource?.FindRecord(this.Owner.RecordKey);
                                if (null != record)
                                    this.Owner.Data = record;
                            }
                            if (null != itemData)
                                return itemData.Flag5;
                        }
						return (System.Nullable<bool>) GetValue(Flag5Property);
                	};
				
					if(!this.Dispatcher.CheckAccess())
						return (System.Nullable<bool>) this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							, _del
							, new object[]{ });
					else
						return (System.Nullable<bool>)_del(null);

				}

				set
				{
					SendOrPostCallback _delValue = delegate(object v) 
					{
						SetValue(Flag5Property, value);
					};

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delValue
							,new object[] { value});
					else
						_delValue(value);
					
				}
			}
			#endregion

			#region Flag6
			public System.Nullable<bool> Flag6
			{
				get
				{
                	DispatcherOperationCallback _del = delegate(object v)
				    {
						if (this.Owner.IsDataAvailable)
                        {
                            if (null == itemData)
                            {
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record = this.Owner.RecordSource?.FindRecord(this.Owner.RecordKey);
                                if (null != record)
                                    this.Owner.Data = record;
                            }
                            if (null != itemData)
                                return itemData.Flag6;
                        }
						return (System.Nullable<bool>) GetValue(Flag6Property);
                	};
				
					if(!this.Dispatcher.CheckAccess())
						return (System.Nullable<bool>) this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							, _del
							, new object[]{ });
					else
						return (System.Nullable<bool>)_del(null);

				}

				set
				{
					SendOrPostCallback _delValue = delegate(object v) 
					{
						SetValue(Flag6Property, value);
					};

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delValue
							,new object[] { value});
					else
						_delValue(value);
					
				}
			}
			#endregion

			#region Flag7
			public System.Nullable<bool> Flag7
			{
				get
				{
                	DispatcherOperationCallback _del = delegate(object v)
				    {
						if (this.Owner.IsDataAvailable)
                        {
                            if (null == itemData)
                            {
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record = this.Owner.RecordSource?.FindRecord(this.Owner.RecordKey);
                                if (null != record)
                                    this.Owner.Data = record;
                            }
                            if (null != itemData)
                                return itemData.Flag7;
                        }
						return (System.Nullable<bool>) GetValue(Flag7Property);
                	};
				
					if(!this.Dispatcher.CheckAccess())
						return (System.Nullable<bool>) this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							, _del
							, new object[]{ });
					else
						return (System.Nullable<bool>)_del(null);

				}

				set
				{
					SendOrPostCallback _delValue = delegate(object v) 
					{
						SetValue(Flag7Property, value);
					};

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delValue
							,new object[] { value});
					else
						_delValue(value);
					
				}
			}
			#endregion

			#region Flag8
			public System.Nullable<bool> Flag8
			{
				get
				{
                	DispatcherOperationCallback _del = delegate(object v)
				    {
						if (this.Owner.IsDataAvailable)
                        {
                            if (null == itemData)
                            {
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record = this.Owner.RecordSource?.FindRecord(this.Owner.RecordKey);
                                if (null != record)
                                    this.Owner.Data = record;
                            }
                            if (null != itemData)
                                return itemData.Flag8;
                        }
						return (System.Nullable<bool>) GetValue(Flag8Property);
                	};
				
					if(!this.Dispatcher.CheckAccess())
						return (System.Nullable<bool>) this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							, _del
							, new object[]{ });
					else
						return (System.Nullable<bool>)_del(null);

				}

				set
				{
					SendOrPostCallback _delValue = delegate(object v) 
					{
						SetValue(Flag8Property, value);
					};

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delValue
							,new object[] { value});
					else
						_delValue(value);
					
				}
			}
			#endregion

			#region Flag9
			public System.Nullable<bool> Flag9
			{
				get
				{
                	DispatcherOperationCallback _del = delegate(object v)
				    {
						if (this.Owner.IsDataAvailable)
                        {
                            if (null == itemData)
                            {
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record = this.Owner.RecordSource?.FindRecord(this.Owner.RecordKey);
                                if (null != record)
                                    this.Owner.Data = record;
                            }
                            if (null != itemData)
                                return itemData.Flag9;
                        }
						return (System.Nullable<bool>) GetValue(Flag9Property);
                	};
				
					if(!this.Dispatcher.CheckAccess())
						return (System.Nullable<bool>) this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							, _del
							, new object[]{ });
					else
						return (System.Nullable<bool>)_del(null);

				}

				set
				{
					SendOrPostCallback _delValue = delegate(object v) 
					{
						SetValue(Flag9Property, value);
					};

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delValue
							,new object[] { value});
					else
						_delValue(value);
					
				}
			}
			#endregion

			#region Flag10
			public System.Nullable<bool> Flag10
			{
				get
				{
                	DispatcherOperationCallback _del = delegate(object v)
				    {
						if (this.Owner.IsDataAvailable)
                        {
                            if (null == itemData)
                            {
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record = this.Owner.RecordSource?.FindRecord(this.Owner.RecordKey);
                                if (null != record)
                                    this.Owner.Data = record;
                            }
                            if (null != itemData)
                                return itemData.Flag10;
                        }
						return (System.Nullable<bool>) GetValue(Flag10Property);
                	};
				
					if(!this.Dispatcher.CheckAccess())
						return (System.Nullable<bool>) this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							, _del
							, new object[]{ });
					else
						return (System.Nullable<bool>)_del(null);

				}

				set
				{
					SendOrPostCallback _delValue = delegate(object v) 
					{
						SetValue(Flag10Property, value);
					};

					if(!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Background
							,_delValue
							,new object[] { value});
					else
						_delValue(value);
					
				}
			}
			#endregion


			}
		}
}
#pragma warning restore 1591
