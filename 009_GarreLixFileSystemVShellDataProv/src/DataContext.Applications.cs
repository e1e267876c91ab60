/*
 * Builds lists of external applications from the configuration XML's
 * data_proc_applications/application nodes and registers media and content type entries. The three
 * application lookups share one flow. They skip nodes whose executable is missing or that lack the
 * wanted file_extensions type, then match extension tokens against a pipe-delimited extension
 * string. For a match they reuse the entry already in EntryStore, or else resolve the file, build
 * a new AppEntry, add it to the store and link it to the calling entity. The two type
 * registrations compare fixed string lists against EntryStore and put freshly built entries into
 * the caller's newItems list.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.VShell.DataProviders {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;
	
	public partial class DataContext {
		/// <summary>
		/// Returns the applications whose default extension list matches fileExtension.
		/// fileExtension is not lowercased here, so its case must match the tokens' case. A
		/// returned entry may come from EntryStore unchanged or be built on the spot; the result
		/// follows the order of the configuration nodes.
		/// </summary>
		private static GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry[] FindDefaultApplications(GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity entity, string fileExtension) {
			System.Xml.XmlNodeList appNodes = ConfigDocument.DocumentElement.SelectNodes("data_proc_applications/application");
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry> apps = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry>();
			foreach(System.Xml.XmlNode appNode in appNodes) {
				string appPath = appNode.SelectSingleNode("app_path").InnerText.Trim();
				// A node whose app_path file does not exist on disk is ignored before any store
				// lookup or resolution. Every node must still have an app_path child, or the
				// SelectSingleNode result is null and reading InnerText throws.
				if(!System.IO.File.Exists(appPath)){continue;}
				System.Xml.XmlNode extNode = appNode.SelectSingleNode("file_extensions[@type='default']");
				if(extNode == null) {continue;}
				// A list such as "mp3, wav" splits on space, comma and semicolon into "mp3", ""
				// and "wav". The empty token then searches for "||".
				string[] extensionTokens = extNode.InnerText.Trim().Split(" ,;".ToCharArray());
				// fileExtension is treated as a pipe-delimited set. With "|mp3|ogg|", the token
				// "mp3" matches because "|mp3|" occurs in it, while "mp" does not.
				if(extensionTokens.Where((token)=>fileExtension.IndexOf("|" + token + "|") != -1).Any()) {
					// An existing entry is found by exact, case-sensitive path equality.
					// SingleOrDefault throws if two stored entries share the path.
					var appInfo = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.AppEntries.Where((entry)=>entry.AppPath == appPath).SingleOrDefault();
					if(appInfo == null) {
						bool skip = false;
						// ResolveFile can set skip to drop this application entirely, before any
						// entry is built or the configuration is touched.
						var suiteInfo = ResolveFile(null, appPath, ref skip) as GarreLix.FileSystem.Data.FileSystemVShellDB.LookupResult;
						if(skip) {continue;}
						appInfo = new GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry();
						appInfo.IsNew = true;
						appInfo.IsModified = true;
						appInfo.AppId = suiteInfo.Id;
						// Writes the resolved Id back into the node's id attribute when they
						// differ, and raises SettingsDirty2 so the changed settings are known to
						// need saving. Both the id and name attributes must exist on the node.
						if(suiteInfo.Id != appNode.Attributes["id"].Value){
							appNode.Attributes["id"].Value = suiteInfo.Id;
							DataProviderStore.SettingsDirty2 = true;
						}
						appInfo.Name = appNode.Attributes["name"].Value;
						// A missing or empty version or edition attribute is stored as null rather
						// than as an empty string.
						if(appNode.Attributes["version"] != null && !string.IsNullOrEmpty(appNode.Attributes["version"].Value))
						appInfo.Version = appNode.Attributes["version"].Value;
						else
						appInfo.Version = null;
						if(appNode.Attributes["edition"] != null && !string.IsNullOrEmpty(appNode.Attributes["edition"].Value))
						appInfo.Edition = appNode.Attributes["edition"].Value;
						else
						appInfo.Edition = null;
						// Stores the lowercased raw list with "||" appended, for example " Mp3;WAV
						// " becomes "mp3;wav||".
						appInfo.FileExtensions = extNode.InnerText.Trim().ToLower() + "||";
						appInfo.AppPath = appPath;
						appInfo.LookupInfo = suiteInfo;
						GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.AddEntry(appInfo);
						// Adds the new entry to the store and relates it to entity under a fixed
						// key, so a later call finds it through the AppPath lookup instead of
						// resolving the file again.
						GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.AddRelatedEntities(entity, new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry>(new GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry[] {appInfo}), "__481689859", out var added);
					}
					apps.Add(appInfo);
				}
			}
			return apps.ToArray();
		}
		/// <summary>
		/// Same flow as FindDefaultApplications, but it reads the audio extension list and
		/// lowercases the request's extension before matching.
		/// </summary>
		public static GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry[] GetAudioApplications(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRequestContext request) {
			System.Xml.XmlNodeList appNodes = ConfigDocument.DocumentElement.SelectNodes("data_proc_applications/application");
			string fileExtension = request.FileExtension.ToLower();
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry> apps = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry>();
			foreach(System.Xml.XmlNode appNode in appNodes) {
				string appPath = appNode.SelectSingleNode("app_path").InnerText.Trim();
				if(!System.IO.File.Exists(appPath)){continue;}
				System.Xml.XmlNode extNode = appNode.SelectSingleNode("file_extensions[@type='audio']");
				if(extNode == null) {continue;}
				string[] extensionTokens = extNode.InnerText.Trim().Split(" ,;".ToCharArray());
				// A node matches when any one of its tokens, wrapped in pipes, occurs in the
				// lowercased extension string.
				if(extensionTokens.Any((token)=>fileExtension.IndexOf("|" + token + "|") != -1)) {
					var appInfo = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.AppEntries.Where((entry)=>entry.AppPath == appPath).SingleOrDefault();
					if(appInfo == null) {
						bool skip = false;
						var suiteInfo = ResolveFile(null, appPath, ref skip) as GarreLix.FileSystem.Data.FileSystemVShellDB.LookupResult;
						if(skip) {continue;}
						appInfo = new GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry();
						appInfo.IsNew = true;
						appInfo.IsModified = true;
						appInfo.AppId = suiteInfo.Id;
						if(suiteInfo.Id != appNode.Attributes["id"].Value){
							appNode.Attributes["id"].Value = suiteInfo.Id;
							DataProviderStore.SettingsDirty2 = true;
						}
						appInfo.Name = appNode.Attributes["name"].Value;
						if(appNode.Attributes["version"] != null && !string.IsNullOrEmpty(appNode.Attributes["version"].Value))
						appInfo.Version = appNode.Attributes["version"].Value;
						else
						appInfo.Version = null;
						if(appNode.Attributes["edition"] != null && !string.IsNullOrEmpty(appNode.Attributes["edition"].Value))
						appInfo.Edition = appNode.Attributes["edition"].Value;
						else
						appInfo.Edition = null;
						// The audio form wraps the lowercased list in single pipes, for example
						// "Mp3;WAV" becomes "|mp3;wav|".
						appInfo.FileExtensions = "|" + extNode.InnerText.Trim().ToLower() + "|";
						appInfo.AppPath = appPath;
						appInfo.LookupInfo = suiteInfo;
						GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.AddEntry(appInfo);
						// The request is passed to AddRelatedEntities through an "as" cast to
						// ScriptibleEntity.
						GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.AddRelatedEntities(request as GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity, new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry>(new GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry[] {appInfo}), "__481689859", out var added);
					}
					apps.Add(appInfo);
				}
			}
			return apps.ToArray();
		}
		/// <summary>
		/// Same flow as GetAudioApplications, using the video extension list.
		/// </summary>
		public static GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry[] GetVideoApplications(GarreLix.FileSystem.Data.FileSystemVShellDB.VideoRequestContext request) {
			System.Xml.XmlNodeList appNodes = ConfigDocument.DocumentElement.SelectNodes("data_proc_applications/application");
			string fileExtension = request.FileExtension.ToLower();
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry> apps = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry>();
			foreach(System.Xml.XmlNode appNode in appNodes) {
				string appPath = appNode.SelectSingleNode("app_path").InnerText.Trim();
				if(!System.IO.File.Exists(appPath)){continue;}
				System.Xml.XmlNode extNode = appNode.SelectSingleNode("file_extensions[@type='video']");
				if(extNode == null) {continue;}
				string[] extensionTokens = extNode.InnerText.Trim().Split(" ,;".ToCharArray());
				if(extensionTokens.Any((token)=>fileExtension.IndexOf("|" + token + "|") != -1)) {
					var appInfo = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.AppEntries.Where((entry)=>entry.AppPath == appPath).SingleOrDefault();
					if(appInfo == null) {
						bool skip = false;
						var suiteInfo = ResolveFile(null, appPath, ref skip) as GarreLix.FileSystem.Data.FileSystemVShellDB.LookupResult;
						if(skip) {continue;}
						appInfo = new GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry();
						appInfo.IsNew = true;
						appInfo.IsModified = true;
						appInfo.AppId = suiteInfo.Id;
						if(suiteInfo.Id != appNode.Attributes["id"].Value){
							appNode.Attributes["id"].Value = suiteInfo.Id;
							DataProviderStore.SettingsDirty2 = true;
						}
						appInfo.Name = appNode.Attributes["name"].Value;
						if(appNode.Attributes["version"] != null && !string.IsNullOrEmpty(appNode.Attributes["version"].Value))
						appInfo.Version = appNode.Attributes["version"].Value;
						else
						appInfo.Version = null;
						if(appNode.Attributes["edition"] != null && !string.IsNullOrEmpty(appNode.Attributes["edition"].Value))
						appInfo.Edition = appNode.Attributes["edition"].Value;
						else
						appInfo.Edition = null;
						// The video form puts "||" in front of the lowercased list, for example
						// "AVI,Mkv" becomes "||avi,mkv".
						appInfo.FileExtensions = "||" + extNode.InnerText.Trim().ToLower();
						appInfo.AppPath = appPath;
						appInfo.LookupInfo = suiteInfo;
						GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.AddEntry(appInfo);
						GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.AddRelatedEntities(request as GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity, new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry>(new GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry[] {appInfo}), "__481689859", out var added);
					}
					apps.Add(appInfo);
				}
			}
			return apps.ToArray();
		}
		/// <summary>
		/// Builds a new entry for each name in MediaTypeStrings.All that has no stored counterpart,
		/// and always reports Success.
		/// </summary>
		public static void RegisterMediaTypes(System.Collections.Concurrent.ConcurrentBag<GarreLix.FileSystem.Data.FileSystemVShellDB.ITypedItem> existingItems, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ITypedItem> newItems, ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
			foreach(string stype in GarreLix.FileSystem.UI.FileSystemVShellDB.MediaTypeStrings.All) {
				// Matching is by exact TypeName. A duplicate stored name makes SingleOrDefault
				// throw.
				var typeInfo = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.MediaTypes.Where((item)=>item.TypeName == stype).SingleOrDefault();
				if(typeInfo == null) {
					typeInfo = new GarreLix.FileSystem.Data.FileSystemVShellDB.ITypedItem();
					typeInfo.IsNew = true;
					// New media type entries are flagged new but not modified, unlike the
					// application and content type entries.
					typeInfo.IsModified = false;
					typeInfo.TypeId = System.Guid.NewGuid().ToString();
					typeInfo.TypeName = stype;
					// New entries go only into newItems. They are not added to EntryStore here, so
					// a second call before they are stored builds fresh entries with new GUIDs.
					newItems.Add(typeInfo);
				}
			}
			result = GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Success;
		}
		/// <summary>
		/// Builds a content type entry for each string in ContentTypeStrings.All that has no live
		/// stored entry with the same ConnectionString, and always reports Success.
		/// </summary>
		public static void RegisterContentTypes(System.Collections.Concurrent.ConcurrentBag<GarreLix.FileSystem.Data.FileSystemVShellDB.ContentTypeEntry> existingItems, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ContentTypeEntry> newItems, ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
			foreach(string cstr in GarreLix.FileSystem.UI.FileSystemVShellDB.ContentTypeStrings.All) {
				// Entries marked deleted are filtered out, so a string whose only stored entry is
				// deleted gets a new entry with a new ConnectionId.
				var typeInfo = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.ContentTypes.Where((item)=>item.ConnectionString == cstr && !item.IsDeleted).SingleOrDefault();
				if(typeInfo == null || typeInfo.IsDeleted) {
					typeInfo = new GarreLix.FileSystem.Data.FileSystemVShellDB.ContentTypeEntry();
					typeInfo.IsNew = true;
					typeInfo.IsModified = true;
					typeInfo.ConnectionId = System.Guid.NewGuid().ToString();
					typeInfo.ConnectionString = cstr;
					newItems.Add(typeInfo);
				}
			}
			result = GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Success;
		}
	}
}
#pragma warning restore 1591
