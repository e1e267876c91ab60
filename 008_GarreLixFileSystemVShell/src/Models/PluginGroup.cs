using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using GarreLix.Assemblies;
using System.Collections.Specialized;
using System.Windows.Controls;

namespace GarreLix.FileSystem.VShell.Models {
  public class PluginGroup : DependencyObject {
    #region --- ID ---
    public string ID { get; set; }
    #endregion
    #region Name
    /// <summary>
    /// Name Dependency Property
    /// </summary>
    public static readonly DependencyProperty NameProperty =
        DependencyProperty.Register("Name", typeof(string), typeof(PluginGroup),
            new UIPropertyMetadata(""));
    /// <summary>
    /// Gets or sets the Name property.  This dependency property 
    /// indicates the group's display name.
    /// </summary>
    public string Name {
      get {
        return (string)GetValue(NameProperty);
      }
      set {
        SetValue(NameProperty, value);
      }
    }
    #endregion Name
    #region Summary
    /// <summary>
    /// Summary Dependency Property
    /// </summary>
    public static readonly DependencyProperty SummaryProperty =
        DependencyProperty.Register("Summary", typeof(string), typeof(PluginGroup),
            new UIPropertyMetadata(""));
    /// <summary>
    /// Gets or sets the Summary property.  This dependency property 
    /// indicates the group's summary.
    /// </summary>
    public string Summary {
      get {
        return (string)GetValue(SummaryProperty);
      }
      set {
        SetValue(SummaryProperty, value);
      }
    }
    #endregion Summary
    #region Description
    /// <summary>
    /// Description Dependency Property
    /// </summary>
    public static readonly DependencyProperty DescriptionProperty =
        DependencyProperty.Register(nameof(Description), typeof(string), typeof(PluginGroup),
            new UIPropertyMetadata(""));
    /// <summary>
    /// Gets or sets the Description property.
    /// </summary>
    public string Description {
      get {
        return (string)GetValue(DescriptionProperty);
      }
      set {
        SetValue(DescriptionProperty, value);
      }
    }
    #endregion Description
    #region BaseDir
    /// <summary>
    /// BaseDir Dependency Property
    /// </summary>
    public static readonly DependencyProperty BaseDirProperty =
        DependencyProperty.Register("BaseDir", typeof(string), typeof(PluginGroup),
            new UIPropertyMetadata(""));
    /// <summary>
    /// Gets or sets the BaseDir property.  This dependency property 
    /// indicates the group's base directory.
    /// </summary>
    public string BaseDir {
      get {
        return (string)GetValue(BaseDirProperty);
      }
      set {
        SetValue(BaseDirProperty, value);
      }
    }
    #endregion BaseDir
    #region RelativeDir
    /// <summary>
    /// RelativeDir Dependency Property
    /// </summary>
    public static readonly DependencyProperty RelativeDirProperty =
        DependencyProperty.Register("RelativeDir", typeof(string), typeof(PluginGroup),
            new UIPropertyMetadata(""));
    /// <summary>
    /// Gets or sets the RelativeDir property.  This dependency property 
    /// indicates the group's relative directory.
    /// </summary>
    public string RelativeDir {
      get {
        return (string)GetValue(RelativeDirProperty);
      }
      set {
        SetValue(RelativeDirProperty, value);
      }
    }
    #endregion RelativeDir
    #region HasSelectedEntry
    /// <summary>
    /// HasSelectedEntry Dependency Property
    /// </summary>
    public static readonly DependencyProperty HasSelectedEntryProperty =
        DependencyProperty.Register("HasSelectedEntry", typeof(bool), typeof(PluginGroup),
            new UIPropertyMetadata(false, new PropertyChangedCallback((d, e) => {
              (d as PluginGroup).HasSelectedEntry = (bool)e.NewValue;
            })));
    /// <summary>
    /// Gets or sets the HasSelectedEntry property.  When cleared, all
    /// selected entries other than the selected entry are deselected.
    /// </summary>
    public bool HasSelectedEntry {
      get {
        return (bool)GetValue(HasSelectedEntryProperty);
      }
      set {
        // Bindings and styles write through SetValue and skip this setter, so the registered
        // callback calls back in with the new value. Skipping SetValue when the value is unchanged
        // stops that callback from looping.
        if (value != HasSelectedEntry)
          SetValue(HasSelectedEntryProperty, value);
        // This runs on every false write, including the callback's re-entry, so one clear can walk
        // Entries twice. SelectedEntry itself is left selected and is not reset.
        if (!value)
          foreach (var entry in Entries)
            if (entry.IsSelected && entry != SelectedEntry)
              entry.IsSelected = false;
      }
    }
    #endregion HasSelectedEntry
    public ObservableCollection<PluginTemplate> 
    Entries {
      get {
        if (entries == null) {
          entries = new ObservableCollection<PluginTemplate>();
          entries.CollectionChanged +=
collectionChangedHandler;
        }
        return entries;
      }
      set {
        if (entries != value) {
          // Unhooking keeps later changes to the old collection from claiming templates for this
          // group.
          if (entries != null)
            entries.CollectionChanged -=
collectionChangedHandler;
          entries = value;
          if (entries != null)
            entries.CollectionChanged +=
collectionChangedHandler;
          // Items already in an assigned collection raise no CollectionChanged, so they are
          // attached here directly.
          if (value != null)
            foreach (var x in value)
              x.Group = this;
        }
      }
    }
    public PluginTemplate 
    SelectedEntry = null;
    ObservableCollection<PluginTemplate> entries = null;
    NotifyCollectionChangedEventHandler collectionChangedHandler = null;
	public PluginGroup(GarreLix.Assemblies.AssemblyEntry data) {
      ID = data.ID;
      Name = data.Title;
      Summary = data.Summary;
      BaseDir = data.BaseDir;
      RelativeDir = data.RelativeDir;
      // This must come before the Entries loop below. Otherwise the lazy getter would subscribe a
      // null handler, and the added templates would never get their Group.
      collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnEntriesChanged);
      foreach (var d in data.Descriptors)
        Entries.Add(new PluginTemplate(d));
    }
    private void OnEntriesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
	  // NewItems is null for a Reset such as Clear, and removed templates keep their Group.
	  if (e.NewItems != null)
	    foreach (PluginTemplate a in e.NewItems)
	      a.Group = this;
    }
  }
  public class PluginTemplate : DependencyObject {

    #region --- ID ---
    public string ID { get; set; }
    #endregion

    #region Name
    /// <summary>
    /// Name Dependency Property
    /// </summary>
    public static readonly DependencyProperty NameProperty =
        DependencyProperty.Register(nameof(Name), typeof(string), typeof(PluginTemplate),
            new UIPropertyMetadata(""));
    /// <summary>
    /// Gets or sets the Name property.  This dependency property 
    /// indicates the translated display name.
    /// </summary>
    public string Name {
      get {
        return (string)GetValue(NameProperty);
      }
      set {
        SetValue(NameProperty, value);
      }
    }
    #endregion Name

    #region Summary
    /// <summary>
    /// Summary Dependency Property
    /// </summary>
    public static readonly DependencyProperty SummaryProperty =
        DependencyProperty.Register(nameof(Summary), typeof(string), typeof(PluginTemplate),
            new UIPropertyMetadata(""));
    /// <summary>
    /// Gets or sets the Summary property.  This dependency property 
    /// indicates the translated summary.
    /// </summary>
    public string Summary {
      get {
        return (string)GetValue(SummaryProperty);
      }
      set {
        SetValue(SummaryProperty, value);
      }
    }
    #endregion Summary

    #region Description
    /// <summary>
    /// Description Dependency Property
    /// </summary>
    public static readonly DependencyProperty DescriptionProperty =
        DependencyProperty.Register(nameof(Description), typeof(string), typeof(PluginTemplate),
            new UIPropertyMetadata(""));
    /// <summary>
    /// Gets or sets the Description property.
    /// </summary>
    public string Description {
      get {
        return (string)GetValue(DescriptionProperty);
      }
      set {
        SetValue(DescriptionProperty, value);
      }
    }
    #endregion Description

    #region TypeName
    /// <summary>
    /// TypeName Dependency Property
    /// </summary>
    public static readonly DependencyProperty TypeNameProperty =
        DependencyProperty.Register(nameof(TypeName), typeof(string), typeof(PluginTemplate),
            new UIPropertyMetadata(""));
    /// <summary>
    /// Gets or sets the TypeName property.  This dependency property 
    /// indicates the translated type name.
    /// </summary>
    public string TypeName {
      get {
        return (string)GetValue(TypeNameProperty);
      }
      set {
        SetValue(TypeNameProperty, value);
      }
    }
    #endregion TypeName

    #region IsSelected
    /// <summary>
    /// IsSelected Dependency Property
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register("IsSelected", typeof(bool), typeof(PluginTemplate),
            new UIPropertyMetadata(false, new PropertyChangedCallback((d, e) => {
              (d as PluginTemplate).IsSelected = (bool)e.NewValue;
            })));
    /// <summary>
    /// Gets or sets the IsSelected property.  When set, this entry becomes
    /// the selected entry of its group.
    /// </summary>
    public bool IsSelected {
      get {
        return (bool)GetValue(IsSelectedProperty);
      }
      set {
        // As with HasSelectedEntry, the change callback re-enters this setter, and the equality
        // check keeps it from recursing.
        if (value != IsSelected)
          SetValue(IsSelectedProperty, value);
        // Only selecting pushes state into the group; writing false leaves Group.SelectedEntry
        // pointing at this entry. Selecting reads Group, so the entry must belong to a group that
        // is still alive.
        if (value) {
          Group.SelectedEntry = this;
          Group.HasSelectedEntry = value;
        }
      }
    }
    #endregion IsSelected

    #region --- Private Fields ---
    private string ContextExprTemplate = "";
    #endregion

    #region --- Group ---
    /// <summary>
    /// A weak reference, so a template never keeps its group alive.
    /// </summary>
    private System.WeakReference groupRef = null;
    public PluginGroup Group {
      // Null when no group was ever assigned or the group has been collected.
      get { return groupRef == null ? null : groupRef.Target as PluginGroup; }
      set { groupRef = new System.WeakReference(value); }
    }
    #endregion

    #region --- Data ---

    public GarreLix.Assemblies.PluginDescriptor Data { get; set; }
    #endregion

    protected bool isSequential = false;
    public PluginTemplate() {
    }
    public PluginTemplate(GarreLix.Assemblies.PluginDescriptor data) {
      // When Extension is null or not an IVShellExtension, every translation below is skipped.
      // Name, Summary and TypeName then keep the raw data values, ContextExprTemplate stays "" and
      // isSequential stays false.
      var extension = data.RemoteInstance as GarreLix.FileSystem.VShell.Plugins.IVShellExtension;
      #region --- ID ---
      ID = data.ID;
      #endregion

      var text = data.Name;

      (extension as GarreLix.FileSystem.VShell.Plugins.IVShellExtension)?.TranslateString(ref text);
      Name = text;
      text = data.Summary;
      (extension as GarreLix.FileSystem.VShell.Plugins.IVShellExtension)?.TranslateString(ref text);
      Summary = text;
		var typeName = data.TypeName;
		(extension as GarreLix.FileSystem.VShell.Plugins.IVShellExtension)?.TranslateString(ref typeName);
		TypeName = typeName;
		if (extension is GarreLix.FileSystem.VShell.Plugins.IVShellExtension) {
				ContextExprTemplate = (extension as GarreLix.FileSystem.VShell.Plugins.IVShellExtension).ContextExprTemplate;
				isSequential = (extension as GarreLix.FileSystem.VShell.Plugins.IVShellExtension).IsSequentialRequired;
			}
			Data = data;
    }

    /// <summary>
    /// Builds an entry for one file. ContextExpr starts as the template and is replaced only when
    /// the extension loads a context for baseDir and fullPath. With no Data, the entry has no Data
    /// and IsContextPersistable keeps its default.
    /// </summary>
    public PluginEntry CopyTo(string baseDir, string fullPath) {
      var x = new PluginEntry();
      x.ID = ID;
      x.Name = Name;
      x.Summary = Summary;
      x.Description = Description;
      x.ContextExpr = ContextExprTemplate;
      x.isSequential = isSequential;
				if (Data != null) {
        x.Data = Data.Clone();
        // The copy shares this template's extension instance instead of holding a separate one.
        x.Data.RemoteInstance = Data.RemoteInstance;
        if (x.Data.RemoteInstance is GarreLix.FileSystem.VShell.Plugins.IVShellExtension){
         GarreLix.FileSystem.VShell.Plugins.IVShellExtension ext = (x.Data.RemoteInstance as GarreLix.FileSystem.VShell.Plugins.IVShellExtension);
        var f = ext.LoadContext(baseDir, fullPath);
        // LoadContext returns a nullable bool, so a null result counts as failure and the template
        // expression is kept. ContextExpr is read straight after the call because the shared
        // extension holds the last loaded context.
        if (f ?? false) x.ContextExpr = ext.ContextExpr;
        // This is copied whether or not the load succeeded.
        x.IsContextPersistable = ext.IsContextPersistable;
        }
      }
      return x;
    }
  }
}
