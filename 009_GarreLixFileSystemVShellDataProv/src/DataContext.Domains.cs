/*
 * Turns elements of an XML configuration document into entity objects held by the shared store
 * FileSystemVShellDataContext.EntryStore: domains, the current and named accessors, volumes,
 * accounts, files and shares. Each lookup starts from a node's "id" attribute and reuses the
 * cached entity unless it is missing or has _toBeRefreshed set. Dependencies are found by walking
 * ParentNode upward and calling the sibling methods: a volume resolves its share and folder, a
 * share resolves its account and container, and accounts and files ask for the current accessor.
 * Accessors come from enumerating local machine users and matching them by SID or computed id.
 * ResolveVolumePath splits a path against the drive whose root is the longest matching prefix.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using System.Xml;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public partial class DataContext
    {
        #region MEthods

        /// <summary>
        /// Builds domains for domainNode and its uncached ancestor domain elements, and returns the
        /// Domain made for domainNode. The upward walk and every addition run inside SyncRoot, so
        /// code that locks the same object sees the cache check and the additions as one step.
        /// domainNode itself is pushed without a cache check, so a new Domain is always built for
        /// it.
        /// </summary>
        public static Domain GetOrCreateDomainChain(ScriptibleEntity dataContext, XmlNode domainNode)
        {
            lock (SyncRoot)
            {
                // The stack holds the nodes to create, innermost first, so popping creates the
                // outermost first and each child finds its parent ready. Example: nesting A > B >
                // C with C as domainNode and A cached: C and B are pushed, A stops the walk, then
                // B is built under A and C under B.
                Stack<XmlNode> domainsStack = new Stack<XmlNode>();
                domainsStack.Push(domainNode);
                XmlNode parentDomainNode = domainNode.ParentNode;
                Domain parent = null;
                // The climb stops at the first ancestor that is not a "domain" element, or at the
                // first cached domain that is not flagged for refresh; that cached domain becomes
                // the parent.
                while (parentDomainNode != null && parentDomainNode.LocalName == "domain")
                {
                    string domainId = parentDomainNode.Attributes["id"].Value;
                    // TryGetValue also writes a refresh-flagged entry into parent before the walk
                    // continues, which is why parent is checked again after the loop.
                    if (FileSystemVShellDataContext.EntryStore._loadedDomainsById.TryGetValue(domainId, out parent) &&
                        !parent._toBeRefreshed)
                        break;

                    domainsStack.Push(parentDomainNode);
                    parentDomainNode = parentDomainNode.ParentNode;
                }
                // The loop ended without a usable cached ancestor, so any refresh-flagged domain
                // left in parent is discarded and the outermost new domain becomes a root.
                if (parentDomainNode == null ||
                    parentDomainNode.LocalName != "domain")
                    parent = null;
                while (domainsStack.Count > 0)
                {
                    parentDomainNode = domainsStack.Pop();
                    string domainId = parentDomainNode.Attributes["id"].Value;
                    bool state;
                    Domain domain = new Domain();
                    // ReadSecret receives the XML node and the new domain before the parent and
                    // store links are set.
                    ReadSecret(parentDomainNode, domain);
                    if (parent != null)
                    {
                        domain._parentDomainId = parent._id;
                        domain._parentDomain = parent;
                    }
                    else domain._parentDomainId = null;
                    // Only a root domain gets a store: its id comes from the "storeId" attribute
                    // on the popped node's parent element. Nested domains get no store here.
                    if (parent == null)
                    {
                        DataItem store = GetStorage(dataContext, parentDomainNode.ParentNode.Attributes["storeId"].Value);
                        domain._storeId = ((DocumentNode)store)._id;
                        domain._store = store;
                    }
                    // Each domain is added to the store and saved alone before the next one is
                    // popped. Setting parent afterwards links the next node to it, so after the
                    // loop parent is the domain built for domainNode.
                    FileSystemVShellDataContext.EntryStore.AddDomain(domain);
                    FileSystemVShellDataContext.SaveDomains(dataContext, new[] { domain }.ToList(), "_752929321", out state);
                    parent = domain;
                }
                return parent;
            }
        }

        /// <summary>
        /// Returns null when the store, its accessor map or CurrentAccountId is missing. Otherwise
        /// it returns the cached accessor for CurrentAccountId, or rebuilds it from the local user
        /// whose SID matches the current Windows identity.
        /// </summary>
        public static DomainEntity GetCurrentAccount(ScriptibleEntity dataContext)
        {
            if (FileSystemVShellDataContext.EntryStore == null ||
                FileSystemVShellDataContext.EntryStore._loadedAccessorsById == null ||
                CurrentAccountId == null)
                return null;

            DomainEntity currAccessor = null;
            if (!FileSystemVShellDataContext.EntryStore._loadedAccessorsById.TryGetValue(CurrentAccountId, out currAccessor) ||
                currAccessor._toBeRefreshed)
            {
                using (PrincipalContext computer = new PrincipalContext(ContextType.Machine, Environment.MachineName))
                {
                    UserPrincipal userPrincipal = new UserPrincipal(computer);
                    // The Administrators group is looked up only while IsLoaded is false;
                    // otherwise it stays null and _isMemberOfLocalAdministrators is set to false
                    // for every match.
                    GroupPrincipal adminstratorsGroup = IsLoaded ? null : GroupPrincipal.FindByIdentity(computer, "Administrators");

                    // Setting the name filter to "*" makes the query-by-example searcher return
                    // every local user of the machine.
                    userPrincipal.Name = "*";

                    PrincipalSearcher searchPincipal = new PrincipalSearcher(userPrincipal);
                    // The results go into the cachedPrincipalResults field, so they remain
                    // available after this method returns.
                    cachedPrincipalResults = searchPincipal.FindAll();

                    WindowsIdentity currIdentity = WindowsIdentity.GetCurrent();
                    WindowsPrincipal currPrincipal = new WindowsPrincipal(currIdentity);

                    foreach (Principal userLocal in (cachedPrincipalResults))
                    {
                        // Only the user with the current process identity's SID matches, and only
                        // when that identity is authenticated.
                        if (userLocal.Sid == currIdentity.User && currIdentity.IsAuthenticated)
                        {
                            string domainToUse = ComputePrincipalId(userLocal);
                            currAccessor = new DomainEntity()
                            {
                                _isNew = true,
                                _toBeSaved = true,
                                _systemUsername = domainToUse,
                                _isRegistered = true,
                                _isMemberOfLocalAdministrators = adminstratorsGroup != null ? userLocal.IsMemberOf(adminstratorsGroup) : false,
                                _username = userLocal.Name,
                            };
                            // _isRegistered was just set to true, so this branch always runs here.
                            // It records whether the current Windows principal is in the built-in
                            // Administrators role and publishes the accessor as
                            // FileSystemContextBase.CurrAccessor.
                            if (currAccessor._isRegistered.HasValue && currAccessor._isRegistered.Value)
                            {
                                currAccessor._isCurrentUserMemberOfAdministrators = currPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
                                FileSystemContextBase.CurrAccessor = currAccessor;
                            }

                            // Every new accessor takes the first access type in the store. First
                            // throws InvalidOperationException if that collection is empty.
                            currAccessor._accessType = FileSystemVShellDataContext.EntryStore._accessTypes.First();
                            currAccessor._accessTypeId = currAccessor._accessType._typeId;
                            FileSystemVShellHelpers.SetSecurityIdentifier(currAccessor, userLocal.Sid);
                            FileSystemVShellDataContext.EntryStore.AddAccessor(currAccessor);
                            bool state;
                            FileSystemVShellDataContext.SaveAccessors(dataContext, new[] { currAccessor }.ToList(), "_1518706716", out state);

                            // Only the first matching user is used. If no user matches,
                            // currAccessor keeps what the lookup gave it: null when absent, or the
                            // refresh-flagged cached entry.
                            break;
                        }
                    }
                }
            }
            return currAccessor;
        }

        /// <summary>
        /// Works like GetCurrentAccount, but it matches users by the id that ComputePrincipalId
        /// produces rather than by SID. _isRegistered is true only when the matched user is also
        /// the authenticated current identity, so CurrAccessor is replaced only in that case. The
        /// store and its accessor map are not checked for null first.
        /// </summary>
        public static DomainEntity GetAccountByName(ScriptibleEntity dataContext, string id)
        {
            DomainEntity currAccessor = null;
            if (!FileSystemVShellDataContext.EntryStore._loadedAccessorsById.TryGetValue(id, out currAccessor) ||
                currAccessor._toBeRefreshed)
            {
                using (PrincipalContext computer = new PrincipalContext(ContextType.Machine, Environment.MachineName))
                {
                    UserPrincipal userPrincipal = new UserPrincipal(computer);
                    GroupPrincipal adminstratorsGroup = IsLoaded ? null : GroupPrincipal.FindByIdentity(computer, "Administrators");

                    userPrincipal.Name = "*";

                    PrincipalSearcher searchPincipal = new PrincipalSearcher(userPrincipal);
                    PrincipalSearchResult<Principal> results = searchPincipal.FindAll();

                    WindowsIdentity currIdentity = WindowsIdentity.GetCurrent();
                    WindowsPrincipal currPrincipal = new WindowsPrincipal(currIdentity);

                    foreach (Principal userLocal in (results))
                    {
                        string currId = ComputePrincipalId(userLocal);
                        // String == compares ordinally, so the id must match exactly, including
                        // letter case.
                        if (currId == id)
                        {
                            currAccessor = new DomainEntity()
                            {
                                _isNew = true,
                                _toBeSaved = true,
                                _systemUsername = currId,
                                _isRegistered = userLocal.Sid == currIdentity.User && currIdentity.IsAuthenticated,
                                _isMemberOfLocalAdministrators = adminstratorsGroup != null ? userLocal.IsMemberOf(adminstratorsGroup) : false,
                                _username = userLocal.Name,
                            };
                            if (currAccessor._isRegistered.HasValue && currAccessor._isRegistered.Value)
                            {
                                currAccessor._isCurrentUserMemberOfAdministrators = currPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
                                FileSystemContextBase.CurrAccessor = currAccessor;
                            }
                            currAccessor._accessType = FileSystemVShellDataContext.EntryStore._accessTypes.First();
                            currAccessor._accessTypeId = currAccessor._accessType._typeId;
                            FileSystemVShellHelpers.SetSecurityIdentifier(currAccessor, userLocal.Sid);
                            FileSystemVShellDataContext.EntryStore.AddAccessor(currAccessor);
                            bool state;
                            FileSystemVShellDataContext.SaveAccessors(dataContext, new[] { currAccessor }.ToList(), "_1518706716", out state);

                            break;
                        }
                    }
                }
            }
            return currAccessor;
        }

        /// <summary>
        /// Builds a DriveEntry for storeNode and links it to its share and node, but does not add
        /// it to the store or save it here. The share uses the same id as the drive, the folder
        /// comes from the grandparent element and the owning account from the great-grandparent.
        /// </summary>
        public static DriveEntry GetOrCreateVolume(ScriptibleEntity dataContext, XmlNode storeNode)
        {
            string storeId = storeNode.Attributes["id"].Value;
            DriveEntry store;
            if (!FileSystemVShellDataContext.EntryStore._loadedDrivesById.TryGetValue(storeId, out store) ||
                store._toBeRefreshed)
            {
                string pathSep = storeNode.Attributes["path_separator"].Value;
                DomainInfo storeProvider;
                // Shares are looked up by the drive's own id, so a volume and its share must share
                // the "id" value.
                if (!FileSystemVShellDataContext.EntryStore._loadedSharesById.TryGetValue(storeId, out storeProvider) ||
                    storeProvider._toBeRefreshed)
                    storeProvider = GetOrCreateShare(dataContext, storeNode);
                string parentDomainId = storeNode.ParentNode.ParentNode.Attributes["id"].Value;
                FolderRecord parentDomain;
                if (!FileSystemVShellDataContext.EntryStore._loadedFoldersById.TryGetValue(parentDomainId, out parentDomain) ||
                    parentDomain._toBeRefreshed)
                    parentDomain = GetOrCreateFolder(dataContext, storeNode.ParentNode.ParentNode);

                string parentAccountId = storeNode.ParentNode.ParentNode.ParentNode.Attributes["id"].Value;
                // _isStoreGlobal is true only when the account's _isGlobal is exactly true, so
                // null or false gives false. _unitId falls back to -1 when _globalUnitId is null.
                // For example, _isGlobal null and _globalUnitId 7 give false and 7.
                store = new DriveEntry()
                {
                    _toBeSaved = true,
                    _isNew = true,
                    _storeProviderId = storeId,
                    _storeProviderName = "RemoteVirtual",
                    _virtualPathSeparator = pathSep,
                    _isStoreGlobal = Nullable.Equals(storeProvider._account._isGlobal, true) ? true : false,
                    _unitId = storeProvider._account._globalUnitId ?? -1,
                    _fs = GetStoreFs(storeNode),
                    _storeAccountId = parentAccountId,
                    _storeAccount = FileSystemVShellDataContext.EntryStore._loadedLookupsById[parentAccountId],
                    _filePathIdx = storeNode.Attributes["name"].Value,
                    _fullPath = BuildFolderUrl(storeNode, pathSep)
                };
                VirtualFolderExtensions.SetPrimaryNode(store, storeNode);
                VirtualFolderExtensions.SetOwnerFolder(store, storeProvider);
            }
            return store;
        }

        /// <summary>
        /// The account's store is found through the grandparent element's id. The account records
        /// CurrentAccountId as its creator and the accessor from GetCurrentAccount, which may be
        /// null, as its creating domain. It is then added and saved alone.
        /// </summary>
        public static AccountEntity GetOrCreateAccount(ScriptibleEntity dataContext, XmlNode accountNode)
        {
            string id = accountNode.Attributes["id"].Value;
            AccountEntity account = null;
            if (!FileSystemVShellDataContext.EntryStore._loadedAccountsById.TryGetValue(id, out account) ||
                account._toBeRefreshed)
            {
                string storeId = accountNode.ParentNode.ParentNode.Attributes["id"].Value;
                ParentLookup store = FileSystemVShellDataContext.EntryStore._loadedLookupsById[storeId];
                DomainEntity currAccessor = GetCurrentAccount(dataContext);
                account = new AccountEntity();
                ReadUser(accountNode, account);
                account._storeAccount = store;
                account._createdBy = CurrentAccountId;
                account._createdInDomain = currAccessor;

                FileSystemVShellDataContext.EntryStore.AddAccount(account);
                bool state;
                FileSystemVShellDataContext.SaveAccounts(dataContext, new[] { account }.ToList(), "_1840858387", out state);
            }
            return account;
        }

        /// <summary>
        /// Returns null when there is no current accessor. The parent folder is resolved only when
        /// the direct parent element is named "folder". That happens even if the file is already
        /// cached, because the folder lookup comes before the file lookup.
        /// </summary>
        public static AssociatedEntity GetOrCreateFile(ScriptibleEntity dataContext, XmlNode fileNode)
        {
            DomainEntity currAccessor = GetCurrentAccount(dataContext);
            if (currAccessor != null)
            {
                // Every new file takes the first change action in the store; First throws if that
                // collection is empty.
                ChangeAction currAction = FileSystemVShellDataContext.EntryStore._changeActions.First();
                AssociatedEntity file;
                FolderRecord parentFolder = null;
                string fileId = fileNode.Attributes["id"].Value;
                if (fileNode.ParentNode.LocalName == "folder")
                {
                    string parentFolderId = fileNode.ParentNode.Attributes["id"].Value;
                    if (!FileSystemVShellDataContext.EntryStore._loadedFoldersById.TryGetValue(parentFolderId, out parentFolder) ||
                        parentFolder._toBeRefreshed)
                        parentFolder = BuildFolderChain(dataContext, fileNode.ParentNode);
                }
                if (!FileSystemVShellDataContext.EntryStore._loadedAssociatedById.TryGetValue(fileId, out file) ||
                    file._toBeRefreshed)
                {
                    file = new AssociatedEntity();
                    ReadGroup(fileNode, file);
                    file._createdBy = currAccessor._systemUsername;
                    file._createdInDomain = currAccessor;
                    file._actionId = currAction._id;
                    file._action = currAction;
                    if (parentFolder != null)
                    {
                        // The folder id is read through the FolderRecordBase view of the parent
                        // folder.
                        file._parentFolderId = ((FolderRecordBase)parentFolder)._folderId;
                        file._parentFolder = parentFolder;
                    }

                    FileSystemVShellDataContext.EntryStore.AddAssociated(file);
                    bool state;
                    FileSystemVShellDataContext.SaveAssociated(dataContext, new[] { file }.ToList(), "_1661460496", out state);
                }
                return file;
            }
            else return null;
        }

        /// <summary>
        /// Resolves the share for shareNode under SyncRoot. Its account comes from the "accountId"
        /// attribute and its container from the parent element, and each is created through the
        /// sibling methods when it is missing or flagged for refresh.
        /// </summary>
        public static DomainInfo GetOrCreateShare(ScriptibleEntity dataContext, XmlNode shareNode)
        {
            lock (SyncRoot)
            {
                string shareId = shareNode.Attributes["id"].Value;
                DomainInfo share;
                if (!FileSystemVShellDataContext.EntryStore._loadedSharesById.TryGetValue(shareId, out share) ||
                    share._toBeRefreshed)
                {
                    string accountId = shareNode.Attributes["accountId"].Value;
                    string containerId = shareNode.ParentNode.Attributes["id"].Value;
                    AccountEntity account;
                    if (!FileSystemVShellDataContext.EntryStore._loadedAccountsById.TryGetValue(accountId, out account) ||
                        account._toBeRefreshed)
                    {
                        XmlNode accountNode = null;
                        // The relative XPath selects account children of an accounts element under
                        // the share's great-grandparent. The first one whose id equals accountId
                        // is used; if none matches, accountNode stays null when passed on.
                        foreach (XmlNode candidate in shareNode.ParentNode.ParentNode.ParentNode.SelectNodes("accounts/account"))
                        {
                            XmlAttribute candidateId = candidate.Attributes["id"];
                            if (candidateId != null && candidateId.Value == accountId)
                            {
                                accountNode = candidate;
                                break;
                            }
                        }
                        account = GetOrCreateAccount(dataContext, accountNode);
                    }
                    ContainerEntry container;
                    if (!FileSystemVShellDataContext.EntryStore._loadedContainersById.TryGetValue(containerId, out container) ||
                        container._toBeRefreshed)
                        container = GetOrCreateLeaf(dataContext, shareNode.ParentNode);
                    share = new DomainInfo();
                    share._shareId = shareId;
                    share._isNew = true;
                    share._toBeSaved = true;
                    // The share's _folderId is the container's _entryId, so the share points at
                    // the container that encloses its XML element.
                    share._folderId = container._entryId;
                    share._container = container;
                    share._accountId = account._accountId;
                    share._account = account;
                    share._basePath = shareNode.Attributes["base_path"].Value;
                    ProviderExtensions.SetPrimaryNode(share, shareNode);
                    FileSystemVShellDataContext.EntryStore.AddShare(share);
                    bool state;
                    FileSystemVShellDataContext.SaveShares(dataContext, new[] { share }.ToList(), "_812978475", out state);
                }
                return share;
            }
        }

        /// <summary>
        /// Returns the matched drive's root as the first segment followed by the remaining path
        /// parts, or null with volume set to null when no drive root prefixes the path.
        /// </summary>
        public static string[] ResolveVolumePath(string path, out DriveEntry volume)
        {
            List<string> segments = new List<string>();
            Dictionary<DriveEntry, string> candidates = new Dictionary<DriveEntry, string>();
            foreach (DriveEntry drive in FileSystemVShellDataContext.EntryStore._drives)
            {
                string rootPath = drive._fs;
                // Only the separator's first character is used to normalise the root, so every
                // root ends with exactly that character before the prefix test.
                char separator = drive._virtualPathSeparator[0];
                if (rootPath[rootPath.Length - 1] != separator)
                    rootPath = rootPath + separator;
                // The comparison is case-insensitive because both sides are lowered.
                if (path.ToLower().StartsWith(rootPath.ToLower()))
                    candidates.Add(drive, rootPath);
            }
            if (candidates.Count == 0)
            {
                volume = null;
                return null;
            }
            // The longest root wins, so nested drives resolve to the innermost one. With equal
            // lengths, the stable sort keeps the drive that comes first in _drives. Example: roots
            // "C:\Data\" and "C:\Data\Sub\" both prefix "c:\data\sub\a\b". The second (length 12)
            // wins, the remainder is "a\b" and the result is ["C:\Data\Sub", "a", "b"].
            KeyValuePair<DriveEntry, string> best = candidates.OrderByDescending(candidate => candidate.Value.Length).First();
            path = path.Substring(best.Value.Length);
            volume = best.Key;
            // If the configured _fs already ended with the separator, the root keeps it. Otherwise
            // the separator added above is trimmed again. Either way the root keeps the drive's
            // casing, not the casing of the input path.
            if (!volume._fs.EndsWith(volume._virtualPathSeparator))
                segments.Add(best.Value.TrimEnd(volume._virtualPathSeparator.ToCharArray()));
            else
                segments.Add(best.Value);
            // The split uses every character of the separator string. An empty remainder yields
            // one empty segment, and a trailing separator yields an empty last segment.
            segments.AddRange(path.Split(volume._virtualPathSeparator.ToCharArray()));
            return segments.ToArray();
        }

        #endregion
    }
}
