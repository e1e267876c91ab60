/*
 * Wraps one node of a document tree as a WPF dependency object and keeps its name, content id,
 * links and settings consistent with the shared document store. Bindable state (type, name, flags)
 * lives in dependency properties, and the accessors marshal reads and writes onto the owning
 * dispatcher thread. Renaming a node goes through the Name setter, which updates the text content,
 * marks the node modified and can push the new name to linked nodes after asking the user.
 * Properties and data binding are resolved lazily: first from the node, then from its scheme, its
 * same-kind ancestors and finally per-kind defaults in the current settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using GarreLix.Documents.Dialogs;
using GarreLix.Documents.Settings;
using GarreLix.Code.Globalization;
using GarreLix.Resources.Shared;
using GarreLix.UIControls;



namespace GarreLix.Documents.Models
{
    public class NodeContainer : DependencyObject, IContentNode
    {
        #region pivate members
        private string id = null;
        private List<NodeTypeInfo> childTypes = null;
        private bool? isPlaceholder = null;
        private bool propagationConfirmed = false;
        private string contentId = "";
        private SettingsBase properties = null;
        /// <summary>
        /// Parent and the wrappers are held weakly, so their getters return null once the target
        /// has been collected; callers must handle that.
        /// </summary>
        private WeakReference parent = null;
        private WeakReference wrap = null;
        private WeakReference fallbackWrap = null;
        private List<WeakReference> weakReferences = null;
        private ObservableCollection<NodeContainer> linkedNodes = null;
        private NodeSettingsData settings = null;
        private NodeData data;
        #endregion

        #region public members
        /// <summary>
        /// Generated on first read from a new GUID and lower-cased, so the value stays stable for
        /// the node's lifetime unless it is assigned explicitly.
        /// </summary>
        public string Id { get { if (id == null) { Guid g = Guid.NewGuid(); id = HashHelper.GuidToStr(g.ToByteArray()).ToLower(); } return id; } set { id = value; } }
        /// <summary>
        /// Both directions run on the dispatcher thread: reads use Invoke when called from another
        /// thread, and writes go through ApplyNodeType, which reshapes the context menu before
        /// storing the type. Null assignments are ignored.
        /// </summary>
        public NodeTypeInfo NodeType { get { return Dispatcher.CheckAccess() ? (NodeTypeInfo)GetValue(NodeTypeProperty) : Dispatcher.Invoke(delegate { return (NodeTypeInfo)GetValue(NodeTypeProperty); }); } set { if (value == null) return; Action<NodeTypeInfo> action = ApplyNodeType; if (Dispatcher.CheckAccess()) action(value); else Dispatcher.Invoke(action, new object[] { value }); } }

        /// <summary>
        /// When true, the Name setter stores the dependency value and placeholder flag but leaves
        /// Content, ContentId, links and IsModified untouched.
        /// </summary>
        public bool SuppressUpdates = false;
        public TextContent Content = new TextContent();
        public PageDescriptor binding = null;
        public List<ObservableCollection<DocumentNode>> ChildListeners = new List<ObservableCollection<DocumentNode>>();
        public List<ObservableCollection<ContentItem>> LinkListeners = new List<ObservableCollection<ContentItem>>();
        public CultureContext Localizer = null;
        /// <summary>
        /// The setter compares before SetValue, so assigning the current value raises no change
        /// notification.
        /// </summary>
        public bool IsModified
        {
            get { return Dispatcher.CheckAccess() ? (bool)GetValue(IsModifiedProperty) : Dispatcher.Invoke(delegate { return (bool)GetValue(IsModifiedProperty); }); }
            set { Action<bool> action = delegate(bool a_value) { if (IsModified != value) SetValue(IsModifiedProperty, value); }; if (Dispatcher.CheckAccess()) action(value); else Dispatcher.Invoke(action, new object[] { value }); }
        }
        /// <summary>
        /// Fills itself lazily whenever the list is null or empty: tabular-part fields when the
        /// parent is a tabular part, otherwise header fields, plus footer fields when the parent is
        /// a document. Each default is cloned and bound to this node, and assignments are ignored.
        /// </summary>
        public List<NodeTypeInfo> ChildTypes { get { if (childTypes == null || childTypes.Count == 0) { if (childTypes == null) childTypes = new List<NodeTypeInfo>(); if (Parent != null && Parent.NodeType.Kind == NodeKind2.TabularPart) { foreach (NodeTypeInfo t in NodeTypeInfo.Default_TP_Fields()) { childTypes.Add(t.Clone(this, true)); } } else { foreach (NodeTypeInfo t in NodeTypeInfo.Default_Header_Fields()) { childTypes.Add(t.Clone(this, true)); } if (Parent != null && Parent.NodeType.Kind == NodeKind2.Document) { foreach (NodeTypeInfo t in NodeTypeInfo.Default_Footer_Fields()) { childTypes.Add(t.Clone(this, true)); } } } } return childTypes; } set { } }
        /// <summary>
        /// An unset flag reads as true, so a fresh node counts as a placeholder until a name is
        /// given.
        /// </summary>
        public bool IsPlaceholder { get { if (!isPlaceholder.HasValue) isPlaceholder = true; return isPlaceholder.Value; } set { isPlaceholder = value; } }
        /// <summary>
        /// Also fired by the NameProperty change callback, so SetValue on this or any linked node
        /// re-enters this setter; the Name != value check stops that re-entry from looping.
        /// </summary>
        public string Name
        {
            get { return Dispatcher.CheckAccess() ? (string)GetValue(NameProperty) : Dispatcher.Invoke(delegate { return (string)GetValue(NameProperty); }); }
            set
            {
                Action<string> action = delegate(string a_value)
                {
                    if (Name != value) SetValue(NameProperty, value);

                    if (!SuppressUpdates)
                        if (Content.Text != value)
                        {
                            // Uses the text as it was before this rename: a node whose text was
                            // still empty or "-" drops its content id, while a named node with
                            // links asks to propagate the new name instead.
                            if (string.IsNullOrEmpty(Content.Text) || Content.Text == "-") ContentId = "";
                            else if (LinkedNodes.Count > 0) VirtualInternal(value);

                            Content.Text = value;
                            Content.IsChanged = true;

                            ///пометить документ как требующий обновления
                            IsModified = true;
                        }
                    // Empty or "-" names mark the node as a placeholder regardless of
                    // SuppressUpdates.
                    IsPlaceholder = string.IsNullOrEmpty(value) || value == "-";
                };

                if (Dispatcher.CheckAccess()) action(value); else Dispatcher.Invoke(action, new object[] { value });
            }
        }
        public string DisplayName
        {
            // Recomputes the stored value on every read: indexed kinds show the type name plus the
            // wrapper's same-kind index, e.g. "Row [3]", others show Name.
            get
            {
                if (!NodeTypeInfo.ShowsIndex(this))
                    DisplayName = Name;
                else
                    DisplayName = NodeType.Name + " [" + Wrap.SameKindIndex + "]";

                return (string)GetValue(DisplayNameProperty);
            }
            set
            {
                SetValue(DisplayNameProperty, value);
            }
        }
        /// <summary>
        /// Only acts when the value differs from Content.ID. Dropping an id (HasId going from true
        /// to false) removes this node from the store's list for the old id while Content.ID still
        /// holds it, and records the page key as loaded once that list is empty. Content.Name is
        /// then derived from the new id, either as a resource GUID or with an "RS_" prefix.
        /// </summary>
        public string ContentId { get { return contentId; } set { if (value != Content.ID) { bool i = HasId; string s = Content.ID; HasId = !string.IsNullOrEmpty(value); if (!string.IsNullOrEmpty(s) && string.IsNullOrEmpty(value)) Content.IsChanged = true; if (i && !HasId) { List<NodeContainer> list = null; if (DocumentStore.NodesByKey.TryGetValue(Content.ID, out list)) { list.Remove(this); string key = DocumentStore.ComposePageKey(Content.ID, DataBinding.DocumentId); if (list.Count == 0 && !DocumentStore.LoadedPaths.Contains(key)) DocumentStore.LoadedPaths.Add(key); } } Content.ID = value; if (DocumentStore.UseFileResources) Content.Name = DocumentStore.ResourceIdToGuid(value); else Content.Name = "RS_" + value; } contentId = value; } }
        public bool IsIncluded { get { return Dispatcher.CheckAccess() ? (bool)GetValue(IsIncludedProperty) : Dispatcher.Invoke(delegate { return (bool)GetValue(IsIncludedProperty); }); } set { Action<bool> action = delegate(bool a_value) { if (IsIncluded != value) SetValue(IsIncludedProperty, value); }; if (Dispatcher.CheckAccess()) action(value); else Dispatcher.Invoke(action, new object[] { value }); } }
        /// <summary>
        /// Set by the ContentId setter to whether the new id is non-empty.
        /// </summary>
        public bool HasId { get { return Dispatcher.CheckAccess() ? (bool)GetValue(HasIdProperty) : Dispatcher.Invoke(delegate { return (bool)GetValue(HasIdProperty); }); } set { Action<bool> action = delegate(bool a_value) { if (HasId != value) SetValue(HasIdProperty, a_value); }; if (Dispatcher.CheckAccess()) action(value); else Dispatcher.Invoke(action, new object[] { value }); } }
        public ObservableCollection<NodeLink> MenuItems { get; set; }
        /// <summary>
        /// Counts ancestors recursively: a node without a parent is 0, its child 1 and so on.
        /// </summary>
        public int Depth { get { if (Parent == null) return 0; else return Parent.Depth + 1; } }

        /// <summary>
        /// Falls back to the properties of the data source named by the scheme id when no local
        /// properties are set, and returns null when there is no scheme or it is not found.
        /// Assigning ElementProperties makes this node their host.
        /// </summary>
        public SettingsBase Properties { get { if (properties != null) return properties; else { if (!string.IsNullOrEmpty(Settings.SchemeId)) { SettingsEntry msdocument = null; if (DocumentStore.CurrentSettings.DataSources.TryGetValue(Settings.SchemeId, out msdocument)) return msdocument.Properties; } return null; } } set { properties = value; if (properties != null && properties is ElementProperties) (properties as ElementProperties).Host = this; } }
        /// <summary>
        /// The interface view reads and writes only the local field, without the scheme fallback.
        /// </summary>
        SettingsBase IContentNode.Properties { get { return properties; } set { properties = value; } }
        /// <summary>
        /// Resolves properties in order: Properties (local or scheme), then the nearest ancestor of
        /// the same kind with properties, then the per-kind default of the current settings. local
        /// is true only when the first step succeeds, and from names the node that supplied them or
        /// stays null for defaults.
        /// </summary>
        public SettingsBase GetProperties(out bool local, out NodeContainer from)
        {
            local = false;
            from = null;
            SettingsBase p = Properties;
            if (p != null) { local = true; from = this; return p; }
            
            SettingsEntry msdocument = null;
            // The ancestor walk and defaults only run when there is no settings object, no scheme
            // id or no matching data source; a matching source returns its properties directly.
            if (DocumentStore.CurrentSettings == null || string.IsNullOrEmpty(Settings.SchemeId) || !DocumentStore.CurrentSettings.DataSources.TryGetValue(Settings.SchemeId, out msdocument))
            {
                NodeContainer parent = Parent;
                while (parent != null)
                {
                    if (parent.NodeType.Kind == NodeType.Kind)
                    {
                        if (parent.Properties != null)
                        {
                            p = parent.Properties;
                            from = parent;
                            break;
                        }
                    }
                    parent = parent.Parent;
                }
                if (p == null)
                {
                    if (DocumentStore.CurrentSettings != null)
                    {
                        switch (NodeType.Kind)
                        {
                            case NodeKind2.Root: p = DocumentStore.CurrentSettings.Root_Configuration; break;
                            case NodeKind2.Document: p = DocumentStore.CurrentSettings.Document_Configuration; break;
                            case NodeKind2.Table:
                                {
                                    if (DocumentStore.CurrentSettings.Table_Configurations != null && DocumentStore.CurrentSettings.Table_Configurations.Count > 0)
                                    {
                                        // Table settings are chosen by tree depth and clamped to
                                        // the last entry, e.g. Depth 3 with two configurations
                                        // picks index 1.
                                        int index = Depth;
                                        int count = DocumentStore.CurrentSettings.Table_Configurations.Count;
                                        if (index < count) p = DocumentStore.CurrentSettings.Table_Configurations[index].Configuration; else p = DocumentStore.CurrentSettings.Table_Configurations[count - 1].Configuration;
                                    }
                                    else
                                        p = null;
                                    break;
                                }
                            case NodeKind2.TabularRow: p = DocumentStore.CurrentSettings.TR_Configuration; break;
                            case NodeKind2.Cell: p = DocumentStore.CurrentSettings.Cell_Configuration; break;
                            case NodeKind2.Header: p = DocumentStore.CurrentSettings.Header_Configuration; break;
                            case NodeKind2.Footer: p = DocumentStore.CurrentSettings.Footer_Configuration; break;
                            case NodeKind2.Field: p = DocumentStore.CurrentSettings.Field_Configuration; break;
                        }
                    }
                }
            }
            else
                p = msdocument.Properties;

            return p;
        }
        public NodeContainer Parent { get { return parent == null ? null : parent.Target as NodeContainer; } set { parent = new WeakReference(value); } }
        /// <summary>
        /// A wrapper that is not a reference is also kept as FallbackWrap, so assigning a reference
        /// wrapper later still leaves the original reachable.
        /// </summary>
        public DocumentNode Wrap { get { return wrap == null ? null : wrap.Target as DocumentNode; } set { wrap = new WeakReference(value); if (value != null && !value.IsReference) FallbackWrap = value; } }
        public DocumentNode FallbackWrap { get { return fallbackWrap == null ? null : fallbackWrap.Target as DocumentNode; } set { fallbackWrap = new WeakReference(value); } }
        public List<WeakReference> WeakReferences { get { if (weakReferences == null) weakReferences = new List<WeakReference>(); return weakReferences; } set { weakReferences = value; } }
        /// <summary>
        /// The assigned data object is bound back to this node as its host, so null cannot be
        /// assigned.
        /// </summary>
        public NodeData Data { get { return data; } set { data = value; data.Host = this; } }
        public PageDescriptor EffectiveSettings { get { return DataBinding; } }
        public PageDescriptor DataBinding
        {
            get
            {
                // A node with its own source id builds and caches a descriptor; otherwise it
                // inherits the nearest ancestor's binding, or null at the top of the tree.
                if (!string.IsNullOrEmpty(Settings.SourceId))
                {
                    // The cached descriptor is rebuilt whenever id, caption or file name no longer
                    // match the settings.
                    if (binding == null || binding.DocumentId != Settings.SourceId || binding.Caption != Settings.SourceCaption || binding.FileName != Settings.SourceFile)
                    {
                        binding = new PageDescriptor();
                        binding.DocumentId = Settings.SourceId;
                        binding.Caption = string.IsNullOrEmpty(Settings.SourceCaption) ? binding.DocumentId : Settings.SourceCaption;
                        // Missing caption and file name default to the id, e.g. source "A" gives
                        // caption "A" and file "A.data".
                        binding.FileName = string.IsNullOrEmpty(Settings.SourceFile) ? binding.DocumentId + ".data" : Settings.SourceFile;
                        binding.IsNew = false;
                    }

                    return binding;
                }
                else if (Parent != null)
                    return Parent.DataBinding;
                else
                    return null;
            }
            set
            {
                binding = value;
            }
        }
        public ObservableCollection<NodeContainer> LinkedNodes { get { if (linkedNodes == null) linkedNodes = new ObservableCollection<NodeContainer>(); return linkedNodes; } set { linkedNodes = value; } }
        public NodeSettingsData Settings
        {
            // Created on first read and hosted by this node, so Settings is never null for
            // callers.
            get
            {
                if (settings == null)
                {
                    settings = new NodeSettingsData();
                    settings.Host = this;
                }
                return settings;
            }
            set
            {
                settings = value;
                if (settings != null)
                {
                    settings.Host = this;
                    ///for: обновим значение в "общих компонентах" из Data, т.е. если ИД документа не задан, то не бросаем исключения при работе с ним,
                    ///а вычисляем его тут "на лету"
                    if (DataBinding != null)
                        DataBinding.DocumentId = value.SourceId;
                    // Keeps the content's document id in step with the new settings' source id.
                    Content.DocumentId = value.SourceId;
                }
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Builds the context menu: one root entry holding a print item with a printer icon.
        /// ApplyNodeType later removes or extends this structure depending on the node kind.
        /// </summary>
        public NodeContainer() 
        {
            MenuItems = new ObservableCollection<NodeLink>();
            NodeLink menuRoot = new NodeLink(GarreLix.Documents.Properties.Resources._840930165, null);
            MenuItems.Add(menuRoot);
            
            NodeLink printItem = new NodeLink(GarreLix.Documents.Properties.Resources.Print, DocumentCommands.CommandThree);
            printItem.Icon = new Image();
            BitmapImage printImg = new BitmapImage(new Uri("Images/printer.png", UriKind.Relative));
            printItem.Icon.Source = printImg;
            menuRoot.Children.Add(printItem);
        }
        public SettingsBase GetPropertiesFor(Type type)
        {
            return null;
        }
        #endregion

        #region protected nethods
        /// <summary>
        /// Sets the parent and copies category, culture, comment, description and context from its
        /// content into this node's content.
        /// </summary>
        public void AttachToContainer(NodeContainer messageObjectProtocolDMItem)
        {
            Parent = messageObjectProtocolDMItem;
            Content.Category = messageObjectProtocolDMItem.Content.Category;
            Content.Culture = messageObjectProtocolDMItem.Content.Culture;
            Content.Comment = messageObjectProtocolDMItem.Content.Comment;
            Content.Description = messageObjectProtocolDMItem.Content.Description;
            Content.Context = messageObjectProtocolDMItem.Content.Context;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Turns a command item into a submenu: the original command moves to two child variants
        /// that add Flag1 or Flag2 to the item's flags, and the item itself gets no command.
        /// </summary>
        private void AddVariants(NodeLink link)
        {
            RoutedCommand command = link.Command;
            link.Command = null;
            NodeLink variant = new NodeLink(GarreLix.Documents.Properties.Resources.__209277845, command);
            variant.Flags = link.Flags | DocumentFlags.Flag1;
            link.Children.Add(variant);
            variant = new NodeLink(GarreLix.Documents.Properties.Resources._2026843106, command);
            variant.Flags = link.Flags | DocumentFlags.Flag2;
            link.Children.Add(variant);
        }
        /// <summary>
        /// Undefined and root nodes lose the whole first menu entry; document nodes have each child
        /// of the first entry split into variants, except the third, which stays as is, and the
        /// second, whose own children are split instead.
        /// </summary>
        private void ApplyNodeType(NodeTypeInfo type)
        {
            if (MenuItems != null)
            {
                switch (type.Kind)
                {
                    case NodeKind2.Undefined:
                    case NodeKind2.Root:
                        MenuItems.RemoveAt(0);
                        break;
                    case NodeKind2.Document:
                        for (int i = 0; i < MenuItems[0].Children.Count; i++)
                        {
                            if (i == 2) continue;
                            if (i == 1)
                            {
                                for (int j = 0; j < MenuItems[0].Children[i].Children.Count; j++) AddVariants(MenuItems[0].Children[i].Children[j]);
                            }
                            else
                                AddVariants(MenuItems[0].Children[i]);
                        }
                        break;
                }
            }
            SetValue(NodeTypeProperty, type);
        }
        /// <summary>
        /// Pushes a new name to linked nodes. The dialog is shown only until the user confirms once
        /// for this node. On confirmation, linked nodes that were excluded are re-included and
        /// unlinked in both directions; if any were, the remaining nodes and this one also lose
        /// their content ids.
        /// </summary>
        private void VirtualInternal(string value)
        {
            if (!propagationConfirmed)
            {
                ObservableCollection<DocumentPathModel> list = new ObservableCollection<DocumentPathModel>();
                foreach (NodeContainer item in LinkedNodes) list.Add(new DocumentPathModel(item));

                ConfirmPropagationDialog wnd = new ConfirmPropagationDialog();
                wnd.List = list;
                wnd.DocumentId = DataBinding.DocumentId;
                wnd.Message = String.Format(GarreLix.Documents.Properties.Resources._810694162, Content.Text);
                wnd.ShowDialog();
                if (wnd.Confirmed.HasValue && wnd.Confirmed.Value)
                {
                    propagationConfirmed = true;
                    List<NodeContainer> buffer = new List<NodeContainer>();
                    foreach (NodeContainer item in LinkedNodes)
                    {
                        if (!item.IsIncluded)
                        {
                            item.IsIncluded = true;
                            item.LinkedNodes.Remove(this);
                            buffer.Add(item);
                        }
                    }
                    if (buffer.Count > 0)
                    {
                        foreach (NodeContainer item in buffer)
                        {
                            LinkedNodes.Remove(item);
                            item.LinkedNodes.Remove(this);
                        }
                        // Marking the remaining linked nodes confirmed before SetValue means the
                        // Name setter they re-enter propagates further without showing the dialog
                        // again.
                        foreach (NodeContainer item in LinkedNodes) item.propagationConfirmed = true;
                        foreach (NodeContainer item in LinkedNodes)
                        {
                            item.ContentId = "";
                            // SetValue goes through the NameProperty callback, so each linked node
                            // runs its own Name setter with this value.
                            item.SetValue(NameProperty, value);
                            foreach (NodeContainer remove in buffer)
                            {
                                item.LinkedNodes.Remove(remove);
                                remove.LinkedNodes.Remove(item);
                            }
                        }
                        ContentId = "";
                    }
                    else
                    {
                        foreach (NodeContainer item in LinkedNodes) item.propagationConfirmed = true;
                        foreach (NodeContainer item in LinkedNodes) item.SetValue(NameProperty, value);
                    }
                }
                else
                {
                    // When the dialog is declined the name is still copied to linked nodes, but
                    // nothing is unlinked and the dialog will be shown again on the next rename.
                    foreach (NodeContainer item in LinkedNodes) item.SetValue(NameProperty, value);
                }
            }
            else
            {
                foreach (NodeContainer item in LinkedNodes) item.SetValue(NameProperty, value);
            }
        }
        #endregion

        #region dependency properties
        public static readonly DependencyProperty NodeTypeProperty = DependencyProperty.Register("NodeType", typeof(NodeTypeInfo), typeof(NodeContainer), new UIPropertyMetadata(null));
        public static readonly DependencyProperty IsModifiedProperty = DependencyProperty.Register("IsModified", typeof(bool), typeof(NodeContainer), new UIPropertyMetadata(false));
        /// <summary>
        /// The change callback forwards every new value into the Name setter, so bindings that
        /// write this property directly still update Content, links and placeholder state.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(NodeContainer), new UIPropertyMetadata("", delegate(DependencyObject i, DependencyPropertyChangedEventArgs arg) { NodeContainer item = i as NodeContainer; item.Name = arg.NewValue as string; }));
        public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register("DisplayName", typeof(string), typeof(NodeContainer), new UIPropertyMetadata(""));
        /// <summary>
        /// Nodes start included; VirtualInternal re-includes excluded linked nodes after
        /// confirmation.
        /// </summary>
        public static readonly DependencyProperty IsIncludedProperty = DependencyProperty.Register("IsIncluded", typeof(bool), typeof(NodeContainer), new UIPropertyMetadata(true));
        public static readonly DependencyProperty HasIdProperty = DependencyProperty.Register("HasId", typeof(bool), typeof(NodeContainer), new UIPropertyMetadata(false));
        #endregion
    }
}
