/*
 * Models the LAN domains offered for sign-in and the run context that lists them, both as WPF
 * dependency objects the UI can bind to. The context gives each domain a weak back-reference to
 * itself as domains are added or the collection is replaced. Selecting a domain copies its user
 * names into the context's own UserNames collection and sets IsNoneLocalDomain. The domain named
 * after the local machine reads its names from the context's LocalUserNames.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.VShell.Plugins;
using WinForms = System.Windows.Forms;
using GarreLix.FileSystem.UI;

namespace GarreLix.FileSystem.VShell.Models
{
 #region "LAN Domain Class"

 public class LANDomain : DependencyObject
 {
  /// <summary>
  /// Held weakly so a domain does not keep its context alive; once the context is collected,
  /// AppContext reads null.
  /// </summary>
  private WeakReference _appcntx = null;
  public ApplicationRunContext AppContext
  {
   get
   {
    return _appcntx == null ? null : _appcntx.Target as ApplicationRunContext;
   }
   set
   {
    _appcntx = new WeakReference(value);
   }
  }

  private ObservableCollection<string> _userNames = null;

  public static readonly DependencyProperty NameProperty =
      DependencyProperty.Register("Name", typeof(string), typeof(LANDomain),
      new UIPropertyMetadata(""));

  /// <summary>
  /// The change callback writes the new value back through the CLR setter, whose equality check
  /// then skips a second SetValue.
  /// </summary>
  public static readonly DependencyProperty IsDomainSelectedProperty =
      DependencyProperty.Register("IsDomainSelected", typeof(bool), typeof(LANDomain),
      new UIPropertyMetadata(false, (d, e) =>
      (d as LANDomain).IsDomainSelected = (bool)e.NewValue));

  public string Name
  {
   get { return (string)GetValue(NameProperty); }
   set { SetValue(NameProperty, value); }
  }

  public bool IsDomainSelected
  {
   get { return (bool)GetValue(IsDomainSelectedProperty); }
   set
   {
    if (IsDomainSelected != value)
     SetValue(IsDomainSelectedProperty, value);
   }
  }

  public ObservableCollection<string> UserNames
  {
   get
   {
    // The domain named after this machine answers with the context's LocalUserNames, replacing the
    // cached list on each read. This needs AppContext set, which happens once the domain is in a
    // context's LANDomains.
    if (Name == Environment.MachineName)
     _userNames = AppContext.LocalUserNames;
    else
    {
     // Other domains get an empty list created once and kept, so names added to it stay across
     // reads.
     if (_userNames == null)
      _userNames = new ObservableCollection<string>();
    }
    return _userNames;
   }

   set
   {
    _userNames = value;
   }
  }

  public static readonly DependencyProperty DescriptionProperty =
   DependencyProperty.Register("Description", typeof(string), typeof(LANDomain),
   new UIPropertyMetadata(null));

  public string Description
  {
   get { return (string)GetValue(DescriptionProperty); }
   set { SetValue(DescriptionProperty, value); }
  }
 }

 #endregion

 #region "ApplicationRunContext"

 public class ApplicationRunContext : DependencyObject
 {
  public object RunningNode { get; set; }
  public bool IsAppRunContextLoaded = false;

  public ApplicationRunContext()
  {
   // Subscribing to the initial collection means domains added later are stamped with this
   // context.
   _lANDomains.CollectionChanged += LANDomains_CollectionChanged;
  }

  private ObservableCollection<LANDomain> _lANDomains = new ObservableCollection<LANDomain>();
  public ObservableCollection<LANDomain> LANDomains
  {
   get
   {
    return _lANDomains;
   }
   set
   {
    // Items present now get AppContext here; the change handler moves to the new collection so
    // later additions get it too.
    if (_lANDomains != null)
     _lANDomains.CollectionChanged -= LANDomains_CollectionChanged;
    _lANDomains = value;

    if (value != null)
    {
     value.CollectionChanged += LANDomains_CollectionChanged;
     foreach (var dm in value) dm.AppContext = this;
    }
   }
  }

  void LANDomains_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
  {
   // Only added or replacing items are stamped; removed domains keep their AppContext, and a Reset
   // carries no NewItems.
   if (e.NewItems != null)
   {
    foreach(LANDomain dm in e.NewItems)
     dm.AppContext = this;
   }
  }

  /// <summary>
  /// The callback routes values set through the property system, such as a binding, through the CLR
  /// setter so the user-name sync runs for them too.
  /// </summary>
  public static readonly DependencyProperty SelectedDomainProperty =
   DependencyProperty.Register("SelectedDomain", typeof(LANDomain), typeof(ApplicationRunContext),
   new UIPropertyMetadata(null, (d, e) =>
   (d as ApplicationRunContext).SelectedDomain = e.NewValue as LANDomain));

  public LANDomain SelectedDomain
  {
   get
   {
    return (LANDomain)GetValue(SelectedDomainProperty);
   }

   set
   {
    if (SelectedDomain != value)
     SetValue(SelectedDomainProperty, value);

    #region "Synch Up User names"

    // The same collection is cleared and refilled, so anything bound to UserNames sees the change
    // without rebinding.
    _userNames.Clear();

    if (value != null)
    {
     var domainUserNames = value.UserNames;
     if (domainUserNames != null)
     {
      foreach (string userName in domainUserNames)
       _userNames.Add(userName);
     }

     // E.g. on machine WS01, selecting domain CORP gives true, while selecting the domain named
     // WS01 gives false.
     IsNoneLocalDomain = value.Name != Environment.MachineName;
    }
    else
    {
     // With no selection the list falls back to LocalUserNames, or stays empty when those are not
     // set.
     if (LocalUserNames != null)
     {
      foreach (string userName in LocalUserNames)
       _userNames.Add(userName);
     }

     IsNoneLocalDomain = false;
    }

    #endregion
   }
  }

  private ObservableCollection<String> _userNames = new ObservableCollection<string>();
  /// <summary>
  /// Null until assigned; once set, the machine-named domain returns this same collection.
  /// </summary>
  public ObservableCollection<string> LocalUserNames = null;
  public ObservableCollection<string> UserNames
  {
   get
   {
    // With no domain selected, each read refreshes the list from LocalUserNames; with one
    // selected, it returns the names as last synced.
    if (SelectedDomain == null && LocalUserNames != null)
    {
     _userNames.Clear();
     foreach (string userName in LocalUserNames)
      _userNames.Add(userName);
    }

    return _userNames;
   }
   set
   {
    _userNames = value;
   }
  }

  public static readonly DependencyProperty RunElevatedProperty =
      DependencyProperty.Register("RunElevated", typeof(bool?), typeof(ApplicationRunContext),
      new UIPropertyMetadata(null));


  public static readonly DependencyProperty CommandLineParamsProperty =
   DependencyProperty.Register("CommandLineParams", typeof(string), typeof(ApplicationRunContext),
   new UIPropertyMetadata(null));

  /// <summary>
  /// <para>true if the logged-in user has elevated rights</para>
  /// <para>false if the user doesn't have elevated rights</para>
  /// <para>null if the process is not running inside a user context</para>
  /// </summary>
  public bool? RunElevated
  {
   get { return (bool?)GetValue(RunElevatedProperty); }
   set { SetValue(RunElevatedProperty, value); }
  }

  public string CommandLineParams
  {
   get { return (string)GetValue(CommandLineParamsProperty); }
   set { SetValue(CommandLineParamsProperty, value); }
  }

  /// <summary>
  /// Defaults to true, and nothing in this class changes it.
  /// </summary>
  public static readonly DependencyProperty IsUsersLoadedProperty =
   DependencyProperty.Register("IsUsersLoaded", typeof(bool), typeof(ApplicationRunContext),
   new UIPropertyMetadata(true));

  public bool IsUsersLoaded
  {
   get { return (bool)GetValue(IsUsersLoadedProperty); }
   set { SetValue(IsUsersLoadedProperty, value); }
  }

  /// <summary>
  /// In this class only the SelectedDomain setter sets this; it is false by default and with no
  /// selection.
  /// </summary>
  public static readonly DependencyProperty IsNoneLocalDomainProperty =
   DependencyProperty.Register("IsNoneLocalDomain", typeof(bool), typeof(ApplicationRunContext),
   new UIPropertyMetadata(false));

  public bool IsNoneLocalDomain
  {
   get { return (bool)GetValue(IsNoneLocalDomainProperty); }
   set { SetValue(IsNoneLocalDomainProperty, value); }
  }
 }
 #endregion
}
