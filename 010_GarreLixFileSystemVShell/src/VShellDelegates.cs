using System;
using System.Collections.Generic;
using GarreLix.FileSystem.VShell.Plugins;

namespace GarreLix.FileSystem.VShell
{
 /// <summary>
 /// The shell (008's VirtualShellManager) names the same three by what it has loaded: ApplicationKeyGroups (the
 /// categories, on the application's run context), Descendant (the root's descendants, where the security stores
 /// hang) and VirtualFolders (the display stores); our reading.
 /// </summary>
 public enum LoadCompleteKinds { AppRunContext, SecurityStore , StorageSet, ApplicationKeyGroups = AppRunContext, Descendant = SecurityStore, VirtualFolders = StorageSet }
 /// <summary>
 /// Tells StoreLoad subscribers which part has finished loading.
 /// </summary>
 public delegate void LoadCompletedHandler(LoadCompleteKinds completeType);

 public delegate void RefreshEntryCategHandler(string name, bool isError);

 /// <summary>
 /// Returns a three-state result plus the chosen account through out. C# requires handlers to
 /// assign the out value on every return path.
 /// </summary>
 public delegate System.Nullable<bool> SelectAccessAccountDomainHandler(List<GarreLix.FileSystem.Data.FileSystemVShellDB.AccountRecord> domainstores, out string accessAccount);
 public delegate System.Nullable<bool> SelectAccessSecurityDomainHandler(List<GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecord> secDomainstores, out string accessAccount);
 public delegate GarreLix.FileSystem.Data.FileSystemVShellDB.DomainEntity LoadAccessIdentityHandler(GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity maincntx);
 /// <summary>
 /// Call sites invoking through this delegate type get true for relayName when they omit it.
 /// </summary>
 public delegate void ComplexPathParsingHandler(GarreLix.FileSystem.Data.FileSystemVShellDB.DataItem rawObj,
  System.Action<GarreLix.FileSystem.Data.FileSystemVShellDB.DataItem, string, string> processor,
  System.Action<GarreLix.FileSystem.Data.FileSystemVShellDB.DataItem> endApplier, bool relayName = true);

 public delegate void PartialRollbackDatabaseHandler(DBRollbackSubgraph groupKey);
 public delegate void ReloadRootSetHandler(GarreLix.FileSystem.VShell.DataProviders.ReloadRootSetKinds rootSet);
 public delegate void FileProcessRecordHandler(FileSysNodeRecord vrec);

 public delegate IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorage> ListSecurityStorageHandler();
}
