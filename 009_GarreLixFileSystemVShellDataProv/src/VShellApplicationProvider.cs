/*
 * Reconciles application entries and per-file application records against an XML configuration and
 * a shared entry store, and passes backup, category, change-record and note synchronisation
 * straight to an inner provider. Each sync method copies the incoming set into a remaining list
 * and matches or creates entities, taking each matched one off that list. It then flags whatever
 * is still left as deleted and records it as a change. When an entity is missing locally, a live
 * one from the shared store is reused; otherwise a fresh one is built and flagged as new and
 * changed.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.VShell.DataProviders
{
public class VShellApplicationProvider:ProviderBase
{
public override void SyncApplications(LookupResult scope,EntitySet<AppEntry> entities,List<AppEntry> changes,ref HandlingResult result)
{
// Entities that no configuration node matches stay in this list and are flagged deleted after the
// loop.
var remaining=new List<AppEntry>(entities);
var appNodes=DataContext.ConfigDocument.DocumentElement.SelectNodes("data_proc_applications/application");
foreach(XmlNode appNode in appNodes)
{
var appPath=appNode.SelectSingleNode("app_path").InnerText.Trim();
// A node is skipped if its app_path does not exist on disk or differs, ignoring case, from the
// scope's path.
if(!File.Exists(appPath))continue;
if(appPath.ToLower()!=ItemPathExtensions.Path(scope).ToLower())continue;
var appId=scope.FileID;
// SingleOrDefault throws if two entities share this AppID.
var entry=entities.Where(d=>d.AppID == appId).SingleOrDefault();
// A deleted local entry is removed from both the set and the remaining list, so it is replaced
// rather than flagged deleted a second time.
if(entry==null||entry.IsDeleted){if(entry!=null){entities.Remove(entry);
remaining.Remove(entry);}
// A live entry taken from the shared store is added to entities but not to changes; only freshly
// built entries are reported as changes.
if(!FileSystemVShellDataContext.EntryStore.AppEntries.TryGetValue(appId,out entry)||entry.IsDeleted)
{entry=new AppEntry();
entry.IsNewEntity=true;entry.IsEntityChanged=true;
entry.AppID=appId;
// The node's id attribute is overwritten with the file ID, and the settings are flagged dirty so
// the changed configuration can be saved.
if(appId!=appNode.Attributes["id"].Value)
{appNode.Attributes["id"].Value=appId;
DataProviderStore.SettingsDirty2=true;}
entry.Name=appNode.Attributes["name"].Value;
if(appNode.Attributes["version"]!=null&&!string.IsNullOrEmpty(appNode.Attributes["version"].Value))
entry.Version=appNode.Attributes["version"].Value;
else entry.Version=null;
if(appNode.Attributes["edition"]!=null&&!string.IsNullOrEmpty(appNode.Attributes["edition"].Value))
entry.Edition=appNode.Attributes["edition"].Value;
else entry.Edition=null;
var extNodes=appNode.SelectNodes("file_extensions");
var defaultExt="";var audioExt="";var videoExt="";
// A node without a type attribute counts as default, and for each type the last matching node
// wins.
foreach(XmlNode extNode in extNodes)
if(extNode.Attributes["type"]==null||extNode.Attributes["type"].Value=="default")
defaultExt=extNode.InnerText.Trim().ToLower();
else if(extNode.Attributes["type"].Value=="audio")
audioExt=extNode.InnerText.Trim().ToLower();
else if(extNode.Attributes["type"].Value=="video")
videoExt=extNode.InnerText.Trim().ToLower();
// The extensions are stored as default|audio|video; for example, only an audio node containing
// "mp3" gives "|mp3|".
entry.Extensions=defaultExt+"|"+audioExt+"|"+videoExt;entry.AppPath=appPath;
entry.Parent=scope;
changes.Add(entry);}
entities.Add(entry);}else remaining.Remove(entry);}
// Leftovers stay in the entity set and are only marked deleted and reported as changes.
foreach(var leftover in remaining)
{var entry=leftover;entry.IsDeleted=true;
changes.Add(entry);}
result=HandlingResult.Success;
}
/// <summary>
/// Leaves the entities untouched and just reports success.
/// </summary>
public override void SkipApplicationSync(LookupResult scope,ref EntitySet<AppEntry> entities,List<AppEntry> changes,ref HandlingResult result)
{
result=HandlingResult.Success;
}
public override void SyncApplicationFiles(LookupResult scope,EntitySet<FileRecord16> entities,List<FileRecord16> changes,ref HandlingResult result)
{
var remaining=new List<FileRecord16>(entities);
// One record is kept for each child application of the scope, keyed by the scope's file ID and the
// application ID.
foreach(var app in DataContext.GetChildren(scope))
{
var record=entities.Where(d=>d.FileID==scope.FileID&&d.ApplicationID==app.AppID).SingleOrDefault();
if(record==null||record.IsDeleted)
{
if(record!=null){remaining.Remove(record);
entities.Remove(record);}
else{record=FileSystemVShellDataContext.EntryStore.FileRecords.Where(d=>d.FileID==scope.FileID&&d.ApplicationID==app.AppID).SingleOrDefault();}
if(record==null||record.IsDeleted)
{record=new FileRecord16();
record.IsNewEntity=true;
record.IsEntityChanged=true;
record.FileID=scope.FileID;
record.ApplicationID=app.AppID;
// New records start with weight 0 and are not the default.
record.Weight=0;record.IsDefault=false;
record.Parent=scope;
record.Application=app;
changes.Add(record);}
entities.Add(record);}
else remaining.Remove(record);
}
foreach(var leftover in remaining)
{leftover.IsDeleted=true;changes.Add(leftover);}
result=HandlingResult.Success;}
public override void SkipApplicationFileSync(LookupResult scope,ref EntitySet<FileRecord16> entities,List<FileRecord16> changes,ref HandlingResult result)
{
result=HandlingResult.Success;
}
/// <summary>
/// Every Forward method below hands its arguments unchanged to this inner provider;
/// ForwardLoadLinks and ForwardUpdateLinks map to its folder-sync skip methods.
/// </summary>
private VShellDataProvider3 innerProvider=new VShellDataProvider3();
public override void ForwardLoadLocations(ChangeSourceContext scope,EntitySet<BackupEntry> entities,List<BackupEntry> changes,ref HandlingResult result){innerProvider.PrepareFileNodes(scope,entities,changes,ref result);}
public override void ForwardRefreshLocations(ChangeSourceContext scope,ref EntitySet<BackupEntry> entities,List<BackupEntry> changes,ref HandlingResult result){innerProvider.PrepareFileNodesByRef(scope,ref entities,changes,ref result);}
public override void ForwardStoreLocations(ChangeSourceContext scope,EntitySet<BackupEntry> entities,List<BackupEntry> changes,ref HandlingResult result){innerProvider.SyncBackupFolderEntries(scope,entities,changes,ref result);}
public override void ForwardUpdateLocations(ChangeSourceContext scope,ref EntitySet<BackupEntry> entities,List<BackupEntry> changes,ref HandlingResult result){innerProvider.SyncBackupFolderEntriesByRef(scope,ref entities,changes,ref result);}
public override void ForwardLoadLinks(ChangeSourceContext scope,EntitySet<ChangeCategory> entities,List<ChangeCategory> changes,ref HandlingResult result){innerProvider.SkipFolderSync(scope,entities,changes,ref result);}
public override void ForwardUpdateLinks(ChangeSourceContext scope,ref EntitySet<ChangeCategory> entities,List<ChangeCategory> changes,ref HandlingResult result){innerProvider.SkipFolderSyncByRef(scope,ref entities,changes,ref result);}
public override void ForwardLoadTags(ChangeSourceContext scope,EntitySet<ChangeRecord> entities,List<ChangeRecord> changes,ref HandlingResult result){innerProvider.SyncFileEntries(scope,entities,changes,ref result);}
public override void ForwardUpdateTags(ChangeSourceContext scope,ref EntitySet<ChangeRecord> entities,List<ChangeRecord> changes,ref HandlingResult result){innerProvider.SyncFileEntriesByRef(scope,ref entities,changes,ref result);}
public override void ForwardLoadStates(ChangeSourceContext scope,EntitySet<NoteItem> entities,List<NoteItem> changes,ref HandlingResult result){innerProvider.SyncNoteItems(scope,entities,changes,ref result);}
public override void ForwardUpdateStates(ChangeSourceContext scope,ref EntitySet<NoteItem> entities,List<NoteItem> changes,ref HandlingResult result){innerProvider.SyncNoteItemsByRef(scope,ref entities,changes,ref result);}
}}
