#pragma warning disable 1591

namespace GarreLix.FileSystem.VShell.Controls {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]

    public class FileSystemNodePluginsControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        #pragma warning restore 1591

        internal System.Windows.Controls.ListView List;

        internal System.Windows.Controls.Button saveContextButton;

        internal GarreLix.FileSystem.VShell.Controls.FileSystemView view;

        private bool _contentLoaded;

        public FileSystemNodePluginsControl() {

            this.InitializeComponent();

            _PowerListViewInit();
        }

        public GarreLix.FileSystem.VShell.Models.FileNode CurrentNode {

            get {

                return this._FileSysNodeSetModel;
            }

            set {

                this._FileSysNodeSetModel = value;

                if (_SetContext) {

                    if (_FileSysNodeSetModel != null)

                        List.ItemsSource = _FileSysNodeSetModel.Plugins;

                    else

                        List.ItemsSource = null;



                    DataContext = value;

                    view.__1667894839._828799205 = value;

                }
            }
        }

        private string _StoreType {

            get {

                string _StoreType = null;



                if (_FileSysNodeSetModel != null) {

                    switch (_FileSysNodeSetModel._342056737) {

                        case GarreLix.FileSystem.UI.FileSystemVShellDB.ElementKind.FTP:

                            _StoreType = "simple";

                            break;



                        case GarreLix.FileSystem.UI.FileSystemVShellDB.ElementKind.REALLOCAL:

                            _StoreType = "__1259037535";

                            break;

                    }

                }



                return _StoreType;

            }

        }

        private GarreLix.FileSystem.VShell.Models.FileNode _FileSysNodeSetModel = null;

        private bool _SetContext = false;

        private bool _MdDrag = false;

        private GarreLix.FileSystem.VShell.Models.PluginTemplate _MouseDownNode = null;

        #region

        private void _PowerListViewInit() {

            GarreLix.FileSystem.VShell.Parsers.PathParser parser = new GarreLix.FileSystem.VShell.Parsers.PathParser();



            parser._1174380328 = ":";

            ((GarreLix.FileSystem.UI.FileSystemVShellDB.ITokenContainer)(parser))._154846000 = true;

            parser.__962976332 = delegate (GarreLix.FileSystem.VShell.Plugins.ValuesInfo info, GarreLix.FileSystem.UI.FileSystemVShellDB.FilterResult filter, object value, bool isNew, System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.ParseToken> tokens) {



                switch (info.LoadType) {



                    case GarreLix.FileSystem.VShell.Plugins.OptionDeferredLoadType.List:

                        break;



                    case GarreLix.FileSystem.VShell.Plugins.OptionDeferredLoadType.Delimiter:

                        if (_FileSysNodeSetModel != null && _FileSysNodeSetModel.__1722687573 != null)

                            (_FileSysNodeSetModel.__1722687573.Data.__1158775514 as GarreLix.Code.ScriptHost)._430996514(parser.__1411830145._1966518363, value.ToString());

                        break;

                }

            };



            parser.__1496696560 = delegate (object source, GarreLix.FileSystem.UI.FileSystemVShellDB.FilterResult filter) {

                var info = source as GarreLix.FileSystem.VShell.Plugins.ValuesInfo;

                if (info == null || info.LoadType == GarreLix.FileSystem.VShell.Plugins.OptionDeferredLoadType.NONE)

                    return null;



                switch (info.LoadType) {



                    case GarreLix.FileSystem.VShell.Plugins.OptionDeferredLoadType.List:

                        System.Threading.Thread.Sleep(1000);

                        return new string[] { "C:\\Users", "C:\\Users\\Sample" };



                    case GarreLix.FileSystem.VShell.Plugins.OptionDeferredLoadType.Delimiter:

                        if (_FileSysNodeSetModel != null && _FileSysNodeSetModel.__1722687573 != null)

                            return (_FileSysNodeSetModel.__1722687573.Data.__1158775514 as GarreLix.Code.ScriptHost).__1133396907(parser.__1411830145._1966518363);

                        break;

                }



                return null;

            };



            view.__1667894839 = parser;

        }



        public void AddPlugin(GarreLix.FileSystem.VShell.Models.PluginTemplate template) {

            if (_FileSysNodeSetModel != null) {

                if (_StoreType != null) {

                    GarreLix.FileSystem.VShell.Models.PluginEntry entry = template.CopyTo(

                        (_FileSysNodeSetModel._269185406 as GarreLix.FileSystem.VShell.Models.TreeItem).FullName, _StoreType);

                    entry.Order = _FileSysNodeSetModel.Plugins.Count;

                    _FileSysNodeSetModel.Plugins.Add(entry);

                }

            }
        }

        public void RemovePlugin(GarreLix.FileSystem.VShell.Models.PluginEntry entry) {

            if (_FileSysNodeSetModel != null) {

                _FileSysNodeSetModel.Plugins.Remove(entry);



                if (_FileSysNodeSetModel.__1722687573 == entry)

                    _FileSysNodeSetModel.__1722687573 = null;

            }
        }

        #endregion



        /// <summary>

        /// List_Loaded

        /// </summary>
        private void List_Loaded(object sender, System.Windows.RoutedEventArgs e) {

            if (_SetContext == false) {

                _SetContext = true;



                if (_FileSysNodeSetModel != null) {

                    List.ItemsSource = _FileSysNodeSetModel.Plugins;

                    DataContext = _FileSysNodeSetModel;

                    view.__1667894839._828799205 = _FileSysNodeSetModel;

                }

            }
        }



        private void PowerTextBox3_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {

            _FileSysNodeSetModel.__1722687573.ContextExpr = view._1881675745;
        }



        /// <summary>

        /// List_PreviewMouseLeftButtonDown

        /// </summary>
        private void List_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {

            var Source = sender as System.Windows.Controls.ListView;



            if (Source != null) {

                var hitItem = _Hittest(Source, e.GetPosition(Source));

                if (hitItem != null && hitItem is GarreLix.FileSystem.VShell.Models.PluginTemplate) {

                    _MouseDownNode = hitItem as GarreLix.FileSystem.VShell.Models.PluginTemplate;

                    return;

                }

            }



            _MouseDownNode = null;
        }



        private void List_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {

            _MouseDownNode = null;
        }



        private void List_MouseMove(object sender, System.Windows.Input.MouseEventArgs e) {

            if (_MouseDownNode == null)

                return;



            var Source = sender as System.Windows.Controls.ListView;



            if (Source != null) {

                var hitItem = _Hittest(Source, e.GetPosition(Source));



                if (hitItem != _MouseDownNode) {

                    if (_MdDrag == false) {

                        _MdDrag = true;

                        System.Windows.DragDrop.DoDragDrop(

                          Source,

                          _MouseDownNode,

                          System.Windows.DragDropEffects.Move

                        );

                        _MdDrag = false;

                        _MouseDownNode = null;

                    }

                }

            }
        }



        private object _Hittest(System.Windows.Controls.ListView Source, System.Windows.Point Position) {

            System.Windows.UIElement element = Source.InputHitTest(Position) as System.Windows.UIElement;

            var item = System.Windows.DependencyProperty.UnsetValue;



            if (element != null && element != Source) {

                while (element != null && item == System.Windows.DependencyProperty.UnsetValue) {

                    item = Source.ItemContainerGenerator.ItemFromContainer(element);



                    if (item == System.Windows.DependencyProperty.UnsetValue)

                        element = System.Windows.Media.VisualTreeHelper.GetParent(element) as System.Windows.UIElement;

                }



                if (item != System.Windows.DependencyProperty.UnsetValue)

                    return item;

            }



            return null;
        }



        /// <summary>

        /// List_DragEnter

        /// </summary>
        private void List_DragEnter(object sender, System.Windows.DragEventArgs e) {



        }



        /// <summary>

        /// List_DragOver

        /// </summary>
        private void List_DragOver(object sender, System.Windows.DragEventArgs e) {



        }



        /// <summary>

        /// List_Drop

        /// </summary>
        private void List_Drop(object sender, System.Windows.DragEventArgs e) {

            if (_FileSysNodeSetModel == null)

                return;



            var Source = sender as System.Windows.Controls.ListView;



            if (Source != null) {

                var template = !(_MdDrag)

                     ? e.Data.GetData(typeof(GarreLix.FileSystem.VShell.Models.PluginTemplate)) as GarreLix.FileSystem.VShell.Models.PluginTemplate

                     : e.Data.GetData(typeof(GarreLix.FileSystem.VShell.Models.PluginEntry)) as GarreLix.FileSystem.VShell.Models.PluginTemplate;



                if (template != null) {

                    var target = _Hittest(Source, e.GetPosition(Source)) as GarreLix.FileSystem.VShell.Models.PluginEntry;



                    if (_MdDrag) {

                        _SortExts(target, template as GarreLix.FileSystem.VShell.Models.PluginEntry);

                    }

                    else {

                        var P = (_FileSysNodeSetModel._269185406.__1583061360 as GarreLix.FileSystem.UI.FileSystemVShellDB.PathContext)._935924381;



                        GarreLix.FileSystem.VShell.Models.PluginEntry entry =

                            template.CopyTo(P, _StoreType);



                        if (target == null) {

                            entry.Order = _FileSysNodeSetModel.Plugins.Count;

                            _FileSysNodeSetModel.Plugins.Add(entry);

                        }

                        else {

                            var Tag = false;



                            for (int i = 0; i < _FileSysNodeSetModel.Plugins.Count; i++) {

                                if (Tag == false) {

                                    if (_FileSysNodeSetModel.Plugins[i] == target) {

                                        entry.Order = target.Order;

                                        _FileSysNodeSetModel.Plugins.Insert(i, entry);

                                        Tag = true;

                                    }

                                }

                                else {

                                    _FileSysNodeSetModel.Plugins[i].Order = _FileSysNodeSetModel.Plugins[i].Order + 1;

                                }

                            }

                        }

                    }

                }

            }
        }



        private void _SortExts(GarreLix.FileSystem.VShell.Models.PluginEntry target, GarreLix.FileSystem.VShell.Models.PluginEntry moved) {

            if (_FileSysNodeSetModel == null)

                return;



            if (target == moved)

                return;



            if (target == null) {

                bool Tag = false;

                var Max = 0;

                var MaxIdx = -1;

                var Prev = 0;



                for (int i = 0; i < _FileSysNodeSetModel.Plugins.Count; i++) {

                    var Old = _FileSysNodeSetModel.Plugins[i].Order;

                    if (Max < Old)

                        Max = Old;



                    if (Tag == false) {

                        if (_FileSysNodeSetModel.Plugins[i] == moved) {

                            MaxIdx = i;

                            Tag = true;

                        }

                    }

                    else {

                        _FileSysNodeSetModel.Plugins[i].Order = Prev;

                    }

                    Prev = Old;

                }



                if (MaxIdx > -1 && MaxIdx < _FileSysNodeSetModel.Plugins.Count - 1) {

                    _FileSysNodeSetModel.Plugins.Remove(moved);

                    moved.Order = Max + 1;

                    _FileSysNodeSetModel.Plugins.Add(moved);

                }

            }

            else {

                var Idx = -1;

                var IdxM = -1;



                for (int i = 0; i < _FileSysNodeSetModel.Plugins.Count; i++) {

                    if (_FileSysNodeSetModel.Plugins[i] == target)

                        Idx = i;

                    else if (_FileSysNodeSetModel.Plugins[i] == moved)

                        IdxM = i;

                }



                if (IdxM < Idx - 1) {

                    var C = _FileSysNodeSetModel.Plugins[Idx - 1].Order;



                    for (int i = Idx - 1; i > IdxM; i--)

                        _FileSysNodeSetModel.Plugins[i].Order = _FileSysNodeSetModel.Plugins[i - 1].Order;



                    moved.Order = C;

                    _FileSysNodeSetModel.Plugins.Remove(moved);

                    _FileSysNodeSetModel.Plugins.Insert(Idx - 1, moved);

                }

                else if (Idx < IdxM) {

                    var C = _FileSysNodeSetModel.Plugins[Idx].Order;



                    for (int i = Idx; i < IdxM; i++)

                        _FileSysNodeSetModel.Plugins[i].Order = _FileSysNodeSetModel.Plugins[i + 1].Order;



                    moved.Order = C;

                    _FileSysNodeSetModel.Plugins.Remove(moved);

                    _FileSysNodeSetModel.Plugins.Insert(Idx, moved);

                }

            }
        }



        private void CommandBinding_Executed_Up(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {

            _MouseDownNode = null;

            var plugin = e.Parameter as GarreLix.FileSystem.VShell.Models.PluginEntry;



            for (int i = 0; i < _FileSysNodeSetModel.Plugins.Count; i++) {

                if (_FileSysNodeSetModel.Plugins[i] == plugin) {

                    if (i > 0) {

                        var order = _FileSysNodeSetModel.Plugins[i - 1].Order;

                        _FileSysNodeSetModel.Plugins[i] = _FileSysNodeSetModel.Plugins[i - 1];

                        _FileSysNodeSetModel.Plugins[i].Order = plugin.Order;

                        _FileSysNodeSetModel.Plugins[i - 1] = plugin;

                        plugin.Order = order;

                    }



                    return;

                }

            }
        }



        private void CommandBinding_CanExecute_Up(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {

            var plugin = e.Parameter as GarreLix.FileSystem.VShell.Models.PluginTemplate;

            e.CanExecute = (_FileSysNodeSetModel != null && plugin != null && _FileSysNodeSetModel.Plugins.Count > 0 && _FileSysNodeSetModel.Plugins[0] != plugin);
        }



        private void CommandBinding_Executed_Down(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {

            _MouseDownNode = null;

            var plugin = e.Parameter as GarreLix.FileSystem.VShell.Models.PluginEntry;



            for (int i = 0; i < _FileSysNodeSetModel.Plugins.Count; i++) {

                if (_FileSysNodeSetModel.Plugins[i] == plugin) {

                    if (i < _FileSysNodeSetModel.Plugins.Count - 1) {

                        var order = _FileSysNodeSetModel.Plugins[i + 1].Order;

                        _FileSysNodeSetModel.Plugins[i] = _FileSysNodeSetModel.Plugins[i + 1];

                        _FileSysNodeSetModel.Plugins[i].Order = plugin.Order;

                        _FileSysNodeSetModel.Plugins[i + 1] = plugin;

                        plugin.Order = order;

                    }



                    return;

                }

            }
        }



        private void CommandBinding_CanExecute_Down(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {

            var plugin = e.Parameter as GarreLix.FileSystem.VShell.Models.PluginTemplate;

            e.CanExecute = (_FileSysNodeSetModel != null && plugin != null && _FileSysNodeSetModel.Plugins.Count > 0 && _FileSysNodeSetModel.Plugins[_FileSysNodeSetModel.Plugins.Count - 1] != plugin);
        }



        private void CommandBinding_Executed_Delete(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {

            _MouseDownNode = null;

            var plugin = e.Parameter as GarreLix.FileSystem.VShell.Models.PluginEntry;



            _FileSysNodeSetModel.Plugins.Remove(plugin);



            if (_FileSysNodeSetModel.__1722687573 == plugin)

                _FileSysNodeSetModel.__1722687573 = null;
        }



        private void CommandBinding_CanExecute_Delete(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {

            e.CanExecute = (_FileSysNodeSetModel != null);
        }



        /// <summary>

        /// FileSysNodeSetPlugins_DataContextChanged

        /// </summary>
        private void FileSysNodeSetPlugins_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e) {

            if (e.NewValue is GarreLix.FileSystem.VShell.Models.FileNode)

                CurrentNode = e.NewValue as GarreLix.FileSystem.VShell.Models.FileNode;
        }



        /// <summary>

        /// ButtonRun_Click

        /// </summary>
        private void ButtonRun_Click(object sender, System.Windows.RoutedEventArgs e) {

            if (_FileSysNodeSetModel == null || _FileSysNodeSetModel.__1722687573 == null || !(_FileSysNodeSetModel.__1722687573.Data.__1158775514 is GarreLix.FileSystem.VShell.Plugins.IVShellExtension)) return;



            var T = (((_FileSysNodeSetModel._269185406 as GarreLix.FileSystem.VShell.Models.TreeItem).__1583061360 as GarreLix.FileSystem.UI.FileSystemVShellDB.PathContext)._935924381);

            (_FileSysNodeSetModel.__1722687573.Data.__1158775514 as GarreLix.FileSystem.VShell.Plugins.IVShellExtension)
                .SaveContext(T, _StoreType);
        }



        /// <summary>

        /// InitializeComponent

        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]

        public void InitializeComponent() {

            if (_contentLoaded) {

                return;

            }

            _contentLoaded = true;

            System.Uri resourceLocater = new System.Uri("/FileSystemVShell;component/controls/filesysnodesetplugins.xaml", System.UriKind.Relative);



            #line 1 "..\..\Controls\FileSysNodeSetPlugins.xaml"

            System.Windows.Application.LoadComponent(this, resourceLocater);



            #line default

            #line hidden

        }



        [System.Diagnostics.DebuggerNonUserCodeAttribute()]

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {

            switch (connectionId) {

                case 1:

                    ((GarreLix.FileSystem.VShell.Controls.FileSystemNodePluginsControl)(target)).Loaded += new System.Windows.RoutedEventHandler(this.List_Loaded);



                    #line 5 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    ((GarreLix.FileSystem.VShell.Controls.FileSystemNodePluginsControl)(target)).DataContextChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.FileSysNodeSetPlugins_DataContextChanged);



                    #line default

                    #line hidden

                    break;



                case 2:



                    #line 12 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.CommandBinding_Executed_Up);



                    #line default

                    #line hidden



                    #line 12 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CommandBinding_CanExecute_Up);



                    #line default

                    #line hidden

                    break;



                case 3:



                    #line 16 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.CommandBinding_Executed_Down);



                    #line default

                    #line hidden



                    #line 16 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CommandBinding_CanExecute_Down);



                    #line default

                    #line hidden

                    break;



                case 4:



                    #line 20 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.CommandBinding_Executed_Delete);



                    #line default

                    #line hidden



                    #line 20 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CommandBinding_CanExecute_Delete);



                    #line default

                    #line hidden

                    break;



                case 5:

                    this.List = ((System.Windows.Controls.ListView)(target));

                    

                    #line 26 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    this.List.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.List_PreviewMouseLeftButtonDown);



                    #line default

                    #line hidden

                    

                    #line 29 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    this.List.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.List_MouseLeftButtonUp);



                    #line default

                    #line hidden

                    

                    #line 33 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    this.List.MouseMove += new System.Windows.Input.MouseEventHandler(this.List_MouseMove);



                    #line default

                    #line hidden

                    

                    #line 35 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    this.List.DragEnter += new System.Windows.DragEventHandler(this.List_DragEnter);



                    #line default

                    #line hidden

                    

                    #line 36 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    this.List.Drop += new System.Windows.DragEventHandler(this.List_Drop);



                    #line default

                    #line hidden

                    

                    #line 37 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    this.List.DragOver += new System.Windows.DragEventHandler(this.List_DragOver);



                    #line default

                    #line hidden

                    break;



                case 6:

                    this.saveContextButton = ((System.Windows.Controls.Button)(target));

                    

                    #line 60 "..\..\Controls\FileSysNodeSetPlugins.xaml"

                    this.saveContextButton.Click += new System.Windows.RoutedEventHandler(this.ButtonRun_Click);



                    #line default

                    #line hidden

                    break;



                case 7:

                    this.view = ((GarreLix.FileSystem.VShell.Controls.FileSystemView)(target));

                    break;



                default:

                    this._contentLoaded = true;

                    break;

            }

        }

    }

}
