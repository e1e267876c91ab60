/*
 * Wraps a LinkInfo entity in a WPF dependency object so the UI can bind to its Id, Description,
 * Path, Text, Label and TagName, and pages that entity's item tags through a FileBackupStoreView
 * under the set name "FileBackupStores". Entity changes are copied into the matching dependency
 * properties on the dispatcher thread, then re-raised as PropertyChanged; binding edits to Text,
 * Label or TagName flow back through property callbacks. FileSystemSyncView.IsInitialized picks
 * DomainRecordAlt or DomainRecord as the entity type throughout. Page data is built lazily by
 * EnsurePageData, or in the background by BeginLoad and finished by CompleteLoad on the caller's
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
public partial class  LinkChangeRecord : DependencyObject, IDocumentEntity,  System.ComponentModel.INotifyPropertyChanging,  System.ComponentModel.INotifyPropertyChanged  {
/// <summary>
/// Only code holding this protected key can set Identifier; otherwise every instance reports the
/// default string given in the metadata.
/// </summary>
protected static readonly  DependencyPropertyKey  IdentifierProperty =  DependencyProperty .RegisterReadOnly("Identifier",  typeof (string),  typeof(LinkChangeRecord) , new  UIPropertyMetadata ( "FileBackupDomain" ));
public string Identifier {get { return (string) GetValue(IdentifierProperty.DependencyProperty);}}
/// <summary>
/// Trimmed Text. When Text is null the format call turns the null argument into an empty string, so
/// the result is never null. Reading it goes through the Text getter, which may block on the
/// dispatcher.
/// </summary>
public string DisplayName {get { return FormatDisplayName(true);}}
private string FormatDisplayName(bool shortForm)	{
return string.Format("{0}",Text?.Trim());
	}
public bool IsHidden {get { return false;}}
private  List <WeakReference> weakObservers =new  List <WeakReference>();
/// <summary>
/// The setter ignores assignments, so callers change the returned list in place.
/// </summary>
public  List <WeakReference> Observers {get{return weakObservers;}set{}}
public  RecordBase  Record {get { return Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase;}}
private WeakReference locatorRef =null;
/// <summary>
/// The locator is held only weakly, so this reads null once it has been collected, and re-lookups
/// by cachedId then find nothing.
/// </summary>
public  ColumnSort.StoreLocator  Locator {get { return (locatorRef==null)?null:(locatorRef.Target as  ColumnSort.StoreLocator );}set {locatorRef =new WeakReference(value);}}
public override string ToString () { return DisplayName;}
/// <summary>
/// Null while no page group is attached.
/// </summary>
public  IPagedDocument  Document {get { return page?.Parent;}}
private  ShellItemGroup  pageGroup =null;
public  ShellItemGroup  page {get { return pageGroup;}set { pageGroup = value;}}
public object Tag = null;
public static readonly  DependencyProperty  PageModeProperty =  DependencyProperty .Register("PageMode",  typeof ( ContentMode ),  typeof(LinkChangeRecord) , new  UIPropertyMetadata ( ContentMode . Normal ));
public  ContentMode  PageMode {get { return ( ContentMode )GetValue(PageModeProperty);}set { SetValue(PageModeProperty, value);}}
public bool IsSelectable {get { return false;}}
/// <summary>
/// Copies only Id, Description and Path; Text, Label and TagName already reach the entity through
/// their own setters. Needs an attached entity.
/// </summary>
public void CopyValuesToEntity()	{
 linkEntity . Id = Id ;
 linkEntity . Description = Description ;
 linkEntity . Path = Path ;
	}
/// <summary>
/// Shared by every instance: any record turning dirty raises it, and nothing in this class lowers
/// it again.
/// </summary>
public static bool PendingSave = false;
private bool isDirty =false;
/// <summary>
/// Setting false clears only this record's flag; PendingSave stays raised.
/// </summary>
public bool IsDirty {get {return isDirty;}set {isDirty=value;if(value)PendingSave=true;}}
/// <summary>
/// Maps onto the entity's IsHidden flag; with no entity it reads true and writes are dropped.
/// Reading Entity here may trigger a re-lookup by cachedId.
/// </summary>
public bool CanEdit {get { return (Entity!=null)?((RecordBase)Entity).IsHidden:true;}set {if(Entity!=null)((RecordBase)Entity).IsHidden=value;}}
/// <summary>
/// Maps onto the entity's IsPinned flag. It decides whether the field getters below return the live
/// entity value or the dependency-property copy.
/// </summary>
public bool IsLoaded {get { return (Entity!=null)?((RecordBase)Entity).IsPinned:true;}set {if(Entity!=null)((RecordBase)Entity).IsPinned=value;}}
public bool IsExpanded {get { return (bool)GetValue(IsExpandedProperty);}set { SetValue(IsExpandedProperty, value);}}
/// <summary>
/// The getter reads only the entity; the setter writes both the entity and NeedsSaveProperty so
/// bindings see the change.
/// </summary>
public bool NeedsSave {get { return ((RecordBase)linkEntity).NeedsSave;}set {((RecordBase)linkEntity).NeedsSave=value;SetValue(NeedsSaveProperty, value);}}
/// <summary>
/// Built once in the constructor so the very same delegate instance can be unsubscribed when the
/// entity is replaced.
/// </summary>
private  System.ComponentModel.PropertyChangedEventHandler  _delChanged =null;
private  LinkInfo  linkEntity =null;
private bool isClearing =false;
/// <summary>
/// Last Id seen from the entity; it is the key passed to Locator.FindByKey whenever linkEntity is
/// null.
/// </summary>
private string cachedId =null;
/// <summary>
/// A null entity is looked up again by its last known Id, except while SyncFromEntity clears
/// values, when property callbacks read Entity mid-clear. The setter detaches the old entity's
/// handler when it takes the new value or null releases it. It accepts only DomainRecordAlt
/// before FileSystemSyncView is initialized, and only DomainRecord after.
/// </summary>
public  LinkInfo  Entity {get{if(linkEntity==null && !isClearing){ LinkInfo  found= Locator ?. FindByKey (cachedId);if(found!=null)Entity=found;}return linkEntity;}set{if(value==linkEntity)return;if(linkEntity!=null && (value==null || (!FileSystemSyncView. IsInitialized ? value is  DomainRecordAlt : value is  DomainRecord )))linkEntity.PropertyChanged-=_delChanged;if(value==null)linkEntity=null;if(!FileSystemSyncView. IsInitialized ){if(value is  DomainRecordAlt ){linkEntity=value as  DomainRecordAlt ;if(linkEntity!=null)linkEntity.PropertyChanged+=_delChanged;
// Setting null skips this sync, so the dependency-property copies keep their old values; a value
// of the wrong type for the mode leaves the current entity and its handler in place.
SyncFromEntity (linkEntity);}}else{if(value is  DomainRecord ){linkEntity=value as  DomainRecord ;if(linkEntity!=null)linkEntity.PropertyChanged+=_delChanged;
SyncFromEntity (linkEntity);}}}}
protected void SyncFromEntity( LinkInfo  value)	{
// Runs synchronously on the dispatcher thread at Background priority, since dependency properties
// may be touched only from their owner thread. cachedId is kept so the entity can be found again
// by key. It ends by marking the record unchanged; the static PendingSave, which all records
// share, is left as is because other records may have raised it.
if(linkEntity!=null) {SendOrPostCallback v = new SendOrPostCallback((o) =>{SetValue(IdProperty,linkEntity.Id);cachedId =linkEntity.Id;SetValue(DescriptionProperty,linkEntity.Description);SetValue(PathProperty,linkEntity.Path);SetValue(TextProperty,linkEntity.Text);SetValue(LabelProperty,linkEntity.Label);SetValue(TagNameProperty,linkEntity.TagName);});if(!this.Dispatcher.CheckAccess())this.Dispatcher.Invoke(v  , System.Windows.Threading.DispatcherPriority.Background , new object[1]);else v(null);
} else{SendOrPostCallback v = new SendOrPostCallback((o) =>{isClearing = true;ClearValue(IdProperty);ClearValue(DescriptionProperty);ClearValue(PathProperty);ClearValue(TextProperty);ClearValue(LabelProperty);ClearValue(TagNameProperty);isClearing = false;});if(!this.Dispatcher.CheckAccess())this.Dispatcher.Invoke(v  , System.Windows.Threading.DispatcherPriority.Background , new object[1]);else v(null);
}IsDirty = false;}
/// <summary>
/// One shared args object with an empty name, reused for every PropertyChanging raise, so listeners
/// are never told which property is about to change.
/// </summary>
private static System.ComponentModel.PropertyChangingEventArgs EmptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
private System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler = null;
/// <summary>
/// Lock-free accessor: read the current delegate, build the combined one, and publish it only if no
/// other thread replaced the field meanwhile; otherwise retry with the fresh value, so concurrent
/// subscriptions are not lost.
/// </summary>
public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging { add { System.ComponentModel.PropertyChangingEventHandler existing, newValue;do { existing = propertyChangingHandler; newValue = (System.ComponentModel.PropertyChangingEventHandler)Delegate.Combine(existing, value);} while (System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangingEventHandler>(ref propertyChangingHandler, newValue, existing ) != existing );}
// Same compare-and-swap retry loop, removing the handler instead.
remove { System.ComponentModel.PropertyChangingEventHandler existing, newValue;do { existing = propertyChangingHandler; newValue = (System.ComponentModel.PropertyChangingEventHandler)Delegate.Remove(existing, value);} while (System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangingEventHandler>(ref propertyChangingHandler, newValue, existing ) != existing );}}
protected void RaisePropertyChanging()	{
if(propertyChangingHandler!=null) propertyChangingHandler(this, EmptyChangingArgs );
	}
private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = null;
/// <summary>
/// Same compare-and-swap pattern as PropertyChanging, applied to the PropertyChanged delegate.
/// </summary>
public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged { add { System.ComponentModel.PropertyChangedEventHandler existing, newValue;do { existing = propertyChangedHandler; newValue = (System.ComponentModel.PropertyChangedEventHandler)Delegate.Combine(existing, value);} while (System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref propertyChangedHandler, newValue, existing ) != existing );}
remove { System.ComponentModel.PropertyChangedEventHandler existing, newValue;do { existing = propertyChangedHandler; newValue = (System.ComponentModel.PropertyChangedEventHandler)Delegate.Remove(existing, value);} while (System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref propertyChangedHandler, newValue, existing ) != existing );}}
protected void RaisePropertyChanged(string  propertyName)	{
if(propertyChangedHandler!=null) propertyChangedHandler(this, new System.ComponentModel.PropertyChangedEventArgs( propertyName ));
	}
/// <summary>
/// Runs on the dispatcher because it writes dependency properties. Each value is compared first and
/// written only when it differs: writing Text, Label or TagName fires their change callbacks, which
/// call the setters, so the check keeps an entity update from echoing back. The event is re-raised
/// with the entity, not this record, as sender, and names outside the six fields are forwarded
/// untouched.
/// </summary>
protected void NotifyPropertyChangedOnDispatcher( LinkInfo  source,System.ComponentModel.PropertyChangedEventArgs e)	{
		    SendOrPostCallback v = (o) => {
			    switch(e.PropertyName) {
				    // Id also refreshes cachedId so later re-lookups use the new key.
				    case "Id": {if((string)GetValue(IdProperty) != linkEntity.Id) {SetValue(IdProperty , linkEntity.Id );cachedId =linkEntity.Id;}break;}
				    case "Description": {if((string)GetValue(DescriptionProperty) != linkEntity.Description) {SetValue(DescriptionProperty , linkEntity.Description );}break;}
				    case "Path": {if((string)GetValue(PathProperty) != linkEntity.Path) {SetValue(PathProperty , linkEntity.Path );}break;}
				    case "Text": {if((string)GetValue(TextProperty) != linkEntity.Text) {SetValue(TextProperty , linkEntity.Text );}break;}
				    case "Label": {if((string)GetValue(LabelProperty) != linkEntity.Label) {SetValue(LabelProperty , linkEntity.Label );}break;}
				    case "TagName": {if((string)GetValue(TagNameProperty) != linkEntity.TagName) {SetValue(TagNameProperty , linkEntity.TagName );}break;}
		    default:{ break;}}
if(propertyChangedHandler!=null) propertyChangedHandler(source,e);
	};
    // Invoke is synchronous: an off-thread caller waits until the values are copied and listeners
    // have run.
    if(!this.Dispatcher.CheckAccess())this.Dispatcher.Invoke(v   , System.Windows.Threading.DispatcherPriority.Background , new object[1] );else v(null);
	}
/// <summary>
/// IsDeferred is raised by the Text, Label and TagName callbacks while they write the entity; the
/// dependency property already holds the new value then, so the event is only forwarded. Any other
/// change is first copied into the dependency properties. The cast assumes the sender derives from
/// RecordBase.
/// </summary>
private void OnEntityPropertyChanged(object sender,System.ComponentModel.PropertyChangedEventArgs e)	{
 LinkInfo item = sender as  LinkInfo ;
if((( RecordBase )sender).IsDeferred){
if(propertyChangedHandler!=null) propertyChangedHandler(sender,e);}else{NotifyPropertyChangedOnDispatcher(item,e);}
	}
public  LinkChangeRecord ()	{
// Creating the delegate here, before any entity is set, lets the Entity setter attach it during
// construction.
_delChanged=new  System.ComponentModel.PropertyChangedEventHandler (OnEntityPropertyChanged);
	}
public  LinkChangeRecord ( LinkInfo  entity) : this()	{
// Goes through the Entity setter, so the type check for the current mode applies and, when the
// entity is accepted, the handler is attached and its values copied.
Entity = entity;
	}
public static  LinkChangeRecord  Create()	{
return Create(false);
	}
/// <summary>
/// With an entity, builds a fresh DomainRecordAlt or DomainRecord for the current mode and clears
/// its IsHidden and IsPinned flags, so IsLoaded is false and the field getters read the
/// dependency-property copies. With withoutEntity true the record starts detached. Either way the
/// new record is marked dirty, which also raises PendingSave.
/// </summary>
public static  LinkChangeRecord  Create(bool withoutEntity)	{
 LinkChangeRecord  entity =null;
if(!withoutEntity){
if(!((bool?) FileSystemSyncView. IsInitialized ??false))entity=new  LinkChangeRecord (new DomainRecordAlt());else entity=new  LinkChangeRecord (new DomainRecord());
entity.CanEdit=false;
entity.IsLoaded=false;
}else{
entity = new  LinkChangeRecord ();
}if(entity!=null){
entity .IsDirty = true;}
return entity;
	}
/// <summary>
/// Empty hooks: attaching and detaching change nothing here.
/// </summary>
public void OnAttached		()	{
	}
public void OnDetached		()	{
	}
/// <summary>
/// Id, Description and Path are read-only in practice: their setters discard the value, so they
/// change only through the entity.
/// </summary>
public string Id	{
// Marshals to the dispatcher and waits. When IsLoaded, a missing entity is first re-found by
// cachedId and its live value returned; otherwise, or when no entity is found, the
// dependency-property copy is returned. A record from Create has IsPinned false and so reads the
// copy.
get {System.Windows.Threading.DispatcherOperationCallback v = new System.Windows.Threading.DispatcherOperationCallback((o) => {if(IsLoaded==true){if(linkEntity == null){ LinkInfo  _  = Locator ?. FindByKey (cachedId);
if(_ != null)Entity = _;}
if(linkEntity != null)return linkEntity.Id;}return (string)GetValue(IdProperty);});if(!this.Dispatcher.CheckAccess())return (string)this.Dispatcher.Invoke(v , System.Windows.Threading.DispatcherPriority.Background , new object[1]);else return (string)v(null);}
set {}}
public string Description	{
get {System.Windows.Threading.DispatcherOperationCallback v = new System.Windows.Threading.DispatcherOperationCallback((o) => {if(IsLoaded==true){if(linkEntity == null){ LinkInfo  _  = Locator ?. FindByKey (cachedId);
if(_ != null)Entity = _;}
if(linkEntity != null)return linkEntity.Description;}return (string)GetValue(DescriptionProperty);});if(!this.Dispatcher.CheckAccess())return (string)this.Dispatcher.Invoke(v , System.Windows.Threading.DispatcherPriority.Background , new object[1]);else return (string)v(null);}
set {}}
public string Path	{
get {System.Windows.Threading.DispatcherOperationCallback v = new System.Windows.Threading.DispatcherOperationCallback((o) => {if(IsLoaded==true){if(linkEntity == null){ LinkInfo  _  = Locator ?. FindByKey (cachedId);
if(_ != null)Entity = _;}
if(linkEntity != null)return linkEntity.Path;}return (string)GetValue(PathProperty);});if(!this.Dispatcher.CheckAccess())return (string)this.Dispatcher.Invoke(v , System.Windows.Threading.DispatcherPriority.Background , new object[1]);else return (string)v(null);}
set {}}
public string Text	{
get {System.Windows.Threading.DispatcherOperationCallback v = new System.Windows.Threading.DispatcherOperationCallback((o) => {if(IsLoaded==true){if(linkEntity == null){ LinkInfo  _  = Locator ?. FindByKey (cachedId);
if(_ != null)Entity = _;}
if(linkEntity != null)return linkEntity.Text;}return (string)GetValue(TextProperty);});if(!this.Dispatcher.CheckAccess())return (string)this.Dispatcher.Invoke(v , System.Windows.Threading.DispatcherPriority.Background , new object[1]);else return (string)v(null);}
// Marshals the write to the dispatcher and waits. The entity is written only when the value
// differs, which ends the round trip through NotifyPropertyChangedOnDispatcher and the property
// callback. Needs an attached entity.
set {SendOrPostCallback v = (o) => {if(linkEntity.Text != value) {linkEntity.Text = value;IsDirty = true;PendingSave = true;}}; if(!this.Dispatcher.CheckAccess())this.Dispatcher.Invoke(v   , System.Windows.Threading.DispatcherPriority.Background , new object[] { value });else v(value);}}
public string Label	{
get {System.Windows.Threading.DispatcherOperationCallback v = new System.Windows.Threading.DispatcherOperationCallback((o) => {if(IsLoaded==true){if(linkEntity == null){ LinkInfo  _  = Locator ?. FindByKey (cachedId);
if(_ != null)Entity = _;}
if(linkEntity != null)return linkEntity.Label;}return (string)GetValue(LabelProperty);});if(!this.Dispatcher.CheckAccess())return (string)this.Dispatcher.Invoke(v , System.Windows.Threading.DispatcherPriority.Background , new object[1]);else return (string)v(null);}
// Same write path as Text.
set {SendOrPostCallback v = (o) => {if(linkEntity.Label != value) {linkEntity.Label = value;IsDirty = true;PendingSave = true;}}; if(!this.Dispatcher.CheckAccess())this.Dispatcher.Invoke(v   , System.Windows.Threading.DispatcherPriority.Background , new object[] { value });else v(value);}}
/// <summary>
/// A new array is built on each read, so callers may change it without affecting others.
/// </summary>
public static string [] ZoneNames	{get {return new string []{"Local", "Intranet", "Internet"};}}
public string TagName	{
get {System.Windows.Threading.DispatcherOperationCallback v = new System.Windows.Threading.DispatcherOperationCallback((o) => {if(IsLoaded==true){if(linkEntity == null){ LinkInfo  _  = Locator ?. FindByKey (cachedId);
if(_ != null)Entity = _;}
if(linkEntity != null)return linkEntity.TagName;}return (string)GetValue(TagNameProperty);});if(!this.Dispatcher.CheckAccess())return (string)this.Dispatcher.Invoke(v , System.Windows.Threading.DispatcherPriority.Background , new object[1]);else return (string)v(null);}
// Same write path as Text.
set {SendOrPostCallback v = (o) => {if(linkEntity.TagName != value) {linkEntity.TagName = value;IsDirty = true;PendingSave = true;}}; if(!this.Dispatcher.CheckAccess())this.Dispatcher.Invoke(v   , System.Windows.Threading.DispatcherPriority.Background , new object[] { value });else v(value);}}
public static string [] ProtectionModes	{get {return new string []{"None", "Compressed", "Encrypted"};}}
private  FolderLink  fileNode =null;
/// <summary>
/// Reuses the cached node while its entity reports NeedsSave false; otherwise looks it up again by
/// Path, returning null without a lookup when Path is null. The setter stores the node's entity on
/// the record's entity under the type for the current mode, then caches the node.
/// </summary>
public  FolderLink  FileNode {get {if(fileNode!=null&&!((bool?)fileNode.Entity.NeedsSave??true))return fileNode;else{if(Path==null)return null;fileNode=FileSystemSyncView. FolderLinkSet .FindStoreItem(Path);return fileNode;}}set{if(!FileSystemSyncView. IsInitialized )(Entity as DomainRecordAlt).FileNode=value.Entity as ApiTokenEntry;else(Entity as DomainRecord).FileNode=value.Entity as FileSysTypeRecord;fileNode=value;}}
private  FileSystemViewModel  folderNode =null;
/// <summary>
/// Same caching as FileNode, but keyed by Description through FileSystemSet, with no null check on
/// the key.
/// </summary>
public  FileSystemViewModel  FolderNode {get {if(folderNode!=null&&!((bool?)((RecordBase)folderNode.Source).NeedsSave??true))return folderNode;else{folderNode=FileSystemSyncView. FileSystemSet .FindStoreItem(Description);return folderNode;}}set{if(!FileSystemSyncView. IsInitialized )(Entity as DomainRecordAlt).FolderNode=value.Source as FileRecord25;else(Entity as DomainRecord).FolderNode=value.Source as CacheItem;folderNode=value;}}
/// <summary>
/// Always null, so Children holds exactly FileNode and FolderNode.
/// </summary>
protected  IDocumentEntity [] ExtraChildren {get{return null;}}
public bool IsReadOnly2 {get { return true;}}
/// <summary>
/// Every document in the current page data; reading CurrentPageData builds it first when it is
/// absent.
/// </summary>
public  IDocumentEntity [] Siblings {get{ IPagedDocument [] BaseEntitySets = new  IPagedDocument []{ CurrentPageData};
 List < IDocumentEntity > entityList = new  List < IDocumentEntity >();
foreach( IPagedDocument entitySets in BaseEntitySets) entityList.AddRange(entitySets.GetDocuments());
return entityList.ToArray();}}
public  IDocumentEntity [] Children {get{
 // Union would drop duplicates if extra children existed; either entry can be null when its lookup
 // finds nothing.
 IDocumentEntity[] listAssociations = ( ExtraChildren == null || ExtraChildren.Length == 0)?(new  IDocumentEntity []{ FileNode , FolderNode }):((new  IDocumentEntity []{ FileNode , FolderNode }).Union(ExtraChildren)).ToArray();
return listAssociations;}}
/// <summary>
/// Acts only when kinds is null or includes Value16: drops the page data and flags the entity's
/// item tags for reload, so the next CurrentPageData read rebuilds from fresh tags. Nothing is
/// written to storage here.
/// </summary>
public void Save(RecordKind[] kinds = null)	{
if(kinds == null || kinds.Contains(RecordKind.Value16)){
currentPageData = null;
if(!FileSystemSyncView. IsInitialized )(Entity as DomainRecordAlt).ItemTagsLoaded = false;else(Entity as DomainRecord).ReloadItemTags = true;}
	}
/// <summary>
/// Drops the page data and empties the item tags: the list is cleared in DomainRecordAlt mode,
/// while the reference is set to null in DomainRecord mode.
/// </summary>
public void Discard()	{
currentPageData = null;
if(!FileSystemSyncView. IsInitialized ){
(Entity as DomainRecordAlt).ItemTagsLoaded = false;
(Entity as DomainRecordAlt).ItemTags.Clear();
}else(Entity as DomainRecord).ItemTags = null;
	}
private  PageHost [] filters =null;
/// <summary>
/// Built once: a single non-editable view over Value16 whose title matches the set name that Select
/// and the other lookups accept. ViewFactory creates it when one is registered.
/// </summary>
public  PageHost [] Filters {get { if(filters==null){
 List < PageHost > d = new  List < PageHost >();
 PageHost  e = (FileSystemSyncView. ViewFactory == null)? new  PageHost ():FileSystemSyncView. ViewFactory . Create ();
e.SourceKind =  RecordKind . Value16 ;e.TargetKind =  RecordKind . Value16 ;e.Title = "FileBackupStores";
e.IsEditable=false;d.Add(e);
// Only null is accepted, which makes the next read rebuild the list.
filters = d.ToArray();}return filters;}set { if(value == null) filters = null;}}
/// <summary>
/// Synchronous path: subscribe the parent's events, drop the page data when refreshing, make sure
/// it exists, bind it to the view, read the documents, then unsubscribe. Any other set name yields
/// an empty array.
/// </summary>
public  IDocumentEntity [] Select ( PageHost  view,string setName,bool Refresh)
	{
switch(setName) {case "FileBackupStores": { if(page!=null) page .Parent . SubscribeEvents ();if(Refresh==true)CurrentPageData=null;
EnsurePageData ( view .PageWindowSize, view .CurrentPageIndex, Refresh);if(view!=null) view .DataSource = CurrentPageData;
 IDocumentEntity [] result = CurrentPageData. GetDocuments ();
if(page!=null) page .Parent . UnsubscribeEvents ();return result ; }}
return new  IDocumentEntity [0];}
/// <summary>
/// Starts the same work in the background. It subscribes but never unsubscribes, so Collect must
/// follow to bind the result and release the subscription. Returns null for an unknown set name.
/// </summary>
public System.IAsyncResult BeginSelect ( PageHost  view,string setName,bool Refresh,System.Windows.Threading.Dispatcher dispatcher,System.AsyncCallback callback,object asyncState)
	{
switch(setName) {case "FileBackupStores": { if(page!=null) page .Parent . SubscribeEvents ();if(Refresh==true)CurrentPageData=null;
return BeginLoad ( view .PageWindowSize, view .CurrentPageIndex, Refresh, dispatcher, callback, asyncState); }}
return null;}
/// <summary>
/// Completion half of BeginSelect: binds and reads the page data already loaded, then unsubscribes.
/// </summary>
public  IDocumentEntity [] Collect ( PageHost  view,string setName,bool Refresh)
	{
switch(setName) {case "FileBackupStores": {if(view!=null) view .DataSource = CurrentPageData;
 IDocumentEntity [] result = CurrentPageData. GetDocuments ();
if(page!=null) page .Parent . UnsubscribeEvents ();return result ; }}
return new  IDocumentEntity [0];}
/// <summary>
/// Like Select, but returns every page rather than the documents.
/// </summary>
public  IPageSource [] Search ( PageHost  view,string setName,bool Refresh)
	{
switch(setName) {case "FileBackupStores": { if(page!=null) page .Parent . SubscribeEvents ();if(Refresh==true)CurrentPageData=null;
EnsurePageData ( view .PageWindowSize, view .CurrentPageIndex, Refresh);if(view!=null) view .DataSource = CurrentPageData;
 IPageSource [] result = CurrentPageData. GetAllPages ();
if(page!=null) page .Parent . UnsubscribeEvents ();return result ; }}
return new  IPageSource [0];}
/// <summary>
/// Background counterpart of Search; Lookup completes it and unsubscribes.
/// </summary>
public System.IAsyncResult BeginSearch ( PageHost  view,string setName,bool Refresh,System.Windows.Threading.Dispatcher dispatcher,System.AsyncCallback callback,object asyncState)
	{
switch(setName) {case "FileBackupStores": { if(page!=null) page .Parent . SubscribeEvents ();if(Refresh==true)CurrentPageData=null;
return BeginLoad ( view .PageWindowSize, view .CurrentPageIndex, Refresh, dispatcher, callback, asyncState); }}
return null;}
/// <summary>
/// Completion half of BeginSearch, returning every page.
/// </summary>
public  IPageSource [] Lookup ( PageHost  view,string setName,bool Refresh)
	{
switch(setName) {case "FileBackupStores": {if(view!=null) view .DataSource = CurrentPageData;
 IPageSource [] result = CurrentPageData. GetAllPages ();
if(page!=null) page .Parent . UnsubscribeEvents ();return result ; }}
return new  IPageSource [0];}
/// <summary>
/// Like Search, but returns only the visible pages.
/// </summary>
public  IPageSource [] Resolve ( PageHost  view,string setName,bool Refresh)
	{
switch(setName) {case "FileBackupStores": { if(page!=null) page .Parent . SubscribeEvents ();if(Refresh==true)CurrentPageData=null;
EnsurePageData ( view .PageWindowSize, view .CurrentPageIndex, Refresh);if(view!=null) view .DataSource = CurrentPageData;
 IPageSource [] result = CurrentPageData. GetVisiblePages ();
if(page!=null) page .Parent . UnsubscribeEvents ();return result ; }}
return new  IPageSource [0];}
/// <summary>
/// Background counterpart of Resolve; Find completes it and unsubscribes.
/// </summary>
public System.IAsyncResult BeginResolve ( PageHost  view,string setName,bool Refresh,System.Windows.Threading.Dispatcher dispatcher,System.AsyncCallback callback,object asyncState)
	{
switch(setName) {case "FileBackupStores": { if(page!=null) page .Parent . SubscribeEvents ();if(Refresh==true)CurrentPageData=null;
return BeginLoad ( view .PageWindowSize, view .CurrentPageIndex, Refresh, dispatcher, callback, asyncState); }}
return null;}
/// <summary>
/// Completion half of BeginResolve, returning the visible pages.
/// </summary>
public  IPageSource [] Find ( PageHost  view,string setName,bool Refresh)
	{
switch(setName) {case "FileBackupStores": {if(view!=null) view .DataSource = CurrentPageData;
 IPageSource [] result = CurrentPageData. GetVisiblePages ();
if(page!=null) page .Parent . UnsubscribeEvents ();return result ; }}
return new  IPageSource [0];}
/// <summary>
/// Moves the page window forward by one window size when CanUndo allows, e.g. by +20 for a window
/// of 20. Returns the loaded pages after a successful shift and null when the shift fails; when
/// CanUndo is false, shifted stays true, so an empty array comes back.
/// </summary>
public  IPageSource [] FindByName(string setName){ bool shifted = true;
switch(setName) {case "FileBackupStores": {
 List < IPageSource > pages = new  List < IPageSource >();if(CurrentPageData. CanUndo ){
CurrentPageData . ShiftPagesLocked (CurrentPageData. PageWindowSize , out shifted);if(shifted){foreach(var loaded in CurrentPageData. LoadedPages )pages.Add(loaded);}}
return (shifted==true)?pages.ToArray():null; }}
return new  IPageSource [0];}
/// <summary>
/// Mirror of FindByName: shifts by minus the window size when CanRedo allows.
/// </summary>
public  IPageSource [] FindByPath(string setName){ bool shifted = true;
switch(setName) {case "FileBackupStores": {
 List < IPageSource > pages = new  List < IPageSource >();if(CurrentPageData. CanRedo ){
CurrentPageData . ShiftPagesLocked (-CurrentPageData. PageWindowSize , out shifted);if(shifted){foreach(var loaded in CurrentPageData. LoadedPages )pages.Add(loaded);}}
return (shifted==true)?pages.ToArray():null; }}
return new  IPageSource [0];}
/// <summary>
/// Only flags the entity as needing a save; no write happens here.
/// </summary>
public void Commit	() {
(( RecordBase )Entity).NeedsSave=true;}
/// <summary>
/// The getter builds the page data on first use; the setter accepts only null, which forces a
/// rebuild on the next read.
/// </summary>
public  FileBackupStoreView  CurrentPageData {get {if(currentPageData==null)EnsurePageData();return currentPageData;}set { if(value == null)currentPageData = null;}}
private  FileBackupStoreView  currentPageData =null;
/// <summary>
/// Takes window size and page index from the parent document when attached; otherwise uses window
/// size 20 at page index 50.
/// </summary>
public void EnsurePageData()	{
if( page!=null&& page .Parent!=null)
EnsurePageData( page .Parent. PageWindowSize, page .Parent. CurrentPageIndex,false);else
EnsurePageData(20,50,false);	}
/// <summary>
/// Without Refresh, existing page data is kept as is. Otherwise it is created if needed, moved to
/// pageIndex, bound to the entity's item tags for the current mode and reloaded; Refresh also flags
/// the tags to be loaded again before binding.
/// </summary>
public void EnsurePageData(int windowSize,int  pageIndex,bool Refresh)	{
if(!Refresh && currentPageData!=null)return;
// PagesPerFetch follows the window size, so a window of 20 fetches 20 at a time.
if(currentPageData==null)currentPageData=new  FileBackupStoreView ();if(currentPageData. PageWindowSize!=windowSize){
currentPageData. PageWindowSize=windowSize;
currentPageData. PagesPerFetch=windowSize;}if(currentPageData. CurrentPageIndex!=pageIndex)
currentPageData. CurrentPageIndex=pageIndex;if(!(bool?)FileSystemSyncView. IsInitialized ?? false)
{if(Refresh == true)((DomainRecordAlt)Entity).ItemTagsLoaded = false;
currentPageData.FileItemSource= ((DomainRecordAlt)Entity).ItemTags;
}
else
{
    if (Refresh ==true)((DomainRecord)Entity).ReloadItemTags = true;
    currentPageData.ItemSourceNodes=((DomainRecord)Entity).ItemTags;
}

currentPageData.Reload();

}
/// <summary>
/// Dispatcher passed to the last BeginLoad; CompleteLoad returns to it before reloading.
/// </summary>
private  System.Windows.Threading.Dispatcher  loadDispatcher =null;
/// <summary>
/// Marks loading done, then, if called off loadDispatcher's thread, invokes itself there
/// synchronously; on that thread it reloads the page data and calls the callback.
/// </summary>
public	void CompleteLoad(System.IAsyncResult result,System.AsyncCallback callback)
	{
loadCompleted=true;

if(!loadDispatcher.CheckAccess()){loadDispatcher.Invoke(new  AsyncInvoker (CompleteLoad),new object[] { result,callback});
}else{
currentPageData.Reload();if(callback!=null)callback(result);}
	}
/// <summary>
/// Same defaults as EnsurePageData: the parent's window and index, or 20 and 50.
/// </summary>
public System.IAsyncResult BeginLoad(System.Windows.Threading.Dispatcher dispatcher,System.AsyncCallback callback,object asyncState)
	{
if(page!=null && page .Parent!=null)
return BeginLoad( page .Parent. PageWindowSize, page .Parent. CurrentPageIndex,false, dispatcher, callback, asyncState);else
return BeginLoad(20,50,false, dispatcher, callback, asyncState);
	}
public System.IAsyncResult BeginLoad(int windowSize,int  pageIndex,bool Refresh,System.Windows.Threading.Dispatcher dispatcher,System.AsyncCallback callback,object asyncState)
	{
// With page data present and no Refresh, the callback runs at once with an already-completed
// result and null is returned instead of an IAsyncResult.
if(!Refresh && currentPageData!=null){if(callback!=null)callback(new  CompletedAsyncResult {AsyncState = asyncState});return null;}
loadDispatcher=dispatcher;
bool loadSkipped=false;
// The setup runs on a thread-pool thread through the delegate's BeginInvoke; its completion calls
// CompleteLoad, which does the Reload on the dispatcher.
return new System.Action(()=>{
loadCompleted=false;
lock (this)	
{
    // loadCompleted is cleared just before the lock, so finding it set here means another
    // completion ran in between; the load then completes at once, and loadSkipped stops the
    // BeginInvoke callback from completing it a second time.
    if (loadCompleted) { loadSkipped=true;CompleteLoad(new  CompletedAsyncResult {AsyncState = asyncState },callback);return;}
// The view is constructed on the dispatcher thread and waited for; its configuration below happens
// on the background thread.
dispatcher .Invoke(new System.Action(()=>{currentPageData=new  FileBackupStoreView ();
}),null);
   if(currentPageData. PageWindowSize!=windowSize){
     currentPageData. PageWindowSize=windowSize;
     currentPageData. PagesPerFetch=windowSize;}
     if(currentPageData. CurrentPageIndex!=pageIndex)
   currentPageData. CurrentPageIndex=pageIndex;
      // Same binding as EnsurePageData, but Reload is left to CompleteLoad.
      if(!(bool?)FileSystemSyncView. IsInitialized ?? false)
   {if(Refresh == true)((DomainRecordAlt)Entity).ItemTagsLoaded = false;
       currentPageData.FileItemSource= ((DomainRecordAlt)Entity).ItemTags;
       }
       else
       {
           if (Refresh ==true)((DomainRecord)Entity).ReloadItemTags = true;
           currentPageData.ItemSourceNodes=((DomainRecord)Entity).ItemTags;
       }
	
}}).BeginInvoke(new System.AsyncCallback(ar=> { if(!loadSkipped)CompleteLoad(ar,callback); }),asyncState);
	}
/// <summary>
/// Shared between BeginLoad's worker and CompleteLoad to detect a completion that happened during
/// setup.
/// </summary>
private bool loadCompleted = false;
/// <summary>
/// Stored only here; no entity field backs IsExpanded.
/// </summary>
public static readonly  DependencyProperty  IsExpandedProperty =  DependencyProperty .Register("IsExpanded",  typeof (bool),  typeof(LinkChangeRecord) , new  UIPropertyMetadata ( false ));
public static readonly  DependencyProperty  NeedsSaveProperty =  DependencyProperty .Register("NeedsSave",  typeof (bool),  typeof(LinkChangeRecord) , new  UIPropertyMetadata ( false ));
/// <summary>
/// Id through TagName hold copies of the entity's fields, filled by SyncFromEntity and
/// NotifyPropertyChangedOnDispatcher and returned by the getters when IsLoaded is false.
/// </summary>
public static readonly  DependencyProperty  IdProperty =  DependencyProperty .Register("Id",  typeof (string),  typeof(LinkChangeRecord) , new  UIPropertyMetadata ( null ));
public static readonly  DependencyProperty  DescriptionProperty =  DependencyProperty .Register("Description",  typeof (string),  typeof(LinkChangeRecord) , new  UIPropertyMetadata ( null ));
public static readonly  DependencyProperty  PathProperty =  DependencyProperty .Register("Path",  typeof (string),  typeof(LinkChangeRecord) , new  UIPropertyMetadata ( null ));
/// <summary>
/// Binding edits flow back to the entity: IsDeferred is raised around the write so
/// OnEntityPropertyChanged only forwards the resulting event instead of copying it back here.
/// Nothing happens when no entity can be found.
/// </summary>
public static readonly  DependencyProperty  TextProperty =  DependencyProperty .Register("Text",  typeof (string),  typeof(LinkChangeRecord) , new  UIPropertyMetadata ( null, new PropertyChangedCallback((obj, e) => {
 LinkChangeRecord d = obj as LinkChangeRecord;
if(d.Entity == null) return;
((RecordBase)d.Entity).IsDeferred = true;
d.Text = (string)e.NewValue;
((RecordBase)d.Entity).IsDeferred = false;})));
/// <summary>
/// Same write-back as Text, for Label.
/// </summary>
public static readonly  DependencyProperty  LabelProperty =  DependencyProperty .Register("Label",  typeof (string),  typeof(LinkChangeRecord) , new  UIPropertyMetadata ( null, new PropertyChangedCallback((obj, e) => {
 LinkChangeRecord d = obj as LinkChangeRecord;
if(d.Entity == null) return;
((RecordBase)d.Entity).IsDeferred = true;
d.Label = (string)e.NewValue;
((RecordBase)d.Entity).IsDeferred = false;})));
/// <summary>
/// Same write-back as Text, for TagName.
/// </summary>
public static readonly  DependencyProperty  TagNameProperty =  DependencyProperty .Register("TagName",  typeof (string),  typeof(LinkChangeRecord) , new  UIPropertyMetadata ( null, new PropertyChangedCallback((obj, e) => {
 LinkChangeRecord d = obj as LinkChangeRecord;
if(d.Entity == null) return;
((RecordBase)d.Entity).IsDeferred = true;
d.TagName = (string)e.NewValue;
((RecordBase)d.Entity).IsDeferred = false;})));
}
}
