/*
 * Helpers that attach side data to file-system model objects and move account secrets between
 * those objects and their XML stores. Most entities keep a plain XmlNode in their Data slot, while
 * AccountEntity and AssociatedEntity keep a two-slot array: a weak reference to their node and a
 * display name. GetSession follows linked domains to the real one and prompts for credentials
 * through FileSystemContextBase when that domain is unauthorized or its timeout has passed. It
 * caches the answer in DataContext.CachedDocuments by domain id. Synchronize decodes an account
 * record's data node with that session (or with no key for the default encoding), and SaveEntries
 * and StoreBinaryData encode back into the same node, flagging the store's document when the text
 * changes.
 */
namespace GarreLix.FileSystem.VShell.DataProviders
{
    using System;
    using System.Linq;
    using System.Xml;
    using System.Security;
    using System.Collections.Generic;
    using System.Security.Principal;
    using GarreLix.Resources.Encoders;
    using GarreLix.Net.Protocols;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using ResourceProperties = global::GarreLix.FileSystem.VShell.DataProviders.Properties.Resources;
    using GarreLix.FileSystem.UI.FileSystemVShellDB;

    public static class FileSystemVShellHelpers
    {
        /// <summary>
        /// Receives every SID passed to SetSecurityIdentifier, duplicates and nulls included.
        /// </summary>
        static List<SecurityIdentifier> lstIdentityReferences = new List<SecurityIdentifier>();
        /// <summary>
        /// Read by GetGroupMembers, which hands out a copy of the list, so changing the returned
        /// array leaves the stored list as it was; the dictionary is public, so any code can change
        /// its entries.
        /// </summary>
        public static Dictionary<AccountEntity, List<DriveEntry>> GroupsByNode = new Dictionary<AccountEntity, List<DriveEntry>>();
        /// <summary>
        /// Filled by SetProtocol and read by GetProtocol; lookups use AccountEntity's own equality
        /// and hashing.
        /// </summary>
        public static Dictionary<AccountEntity, IProtocolConnection> ProtocolsByNode = new Dictionary<AccountEntity, IProtocolConnection>();

        public static SecurityIdentifier GetSecurityIdentifier(this DomainEntity f)
        {
            // Returns null both for a null entity and for Data that holds something other than a
            // SecurityIdentifier.
            return f != null ? f.Data as SecurityIdentifier : null;
        }

        public static void SetSecurityIdentifier(this DomainEntity f, SecurityIdentifier sIdentifier)
        {
            // Replaces whatever Data held and also appends the SID to the static list.
            f.Data = sIdentifier;
            lstIdentityReferences.Add(sIdentifier);
        }
        /// <summary>
        /// Returns the cached credentials of the domain that f finally links to and sets id to that
        /// domain's Id; it returns null, with id null, when the user cancels, when the chain stops
        /// at a linked domain with no Reference, or when nothing is cached.
        /// </summary>
        public static AuthResult GetSession(this Domain f, out string id)
        {
            id = null;
            Domain dir = f;
            // Follows Reference while the domain is linked; a linked domain with no Reference ends
            // the walk still linked, so the check below fails and null is returned.
            while (dir.IsLinked && dir.Reference != null)
                dir = dir.Reference;
            if (dir != null && !dir.IsLinked)
            {
                //implemention Security rules
                bool expired = dir.SessionTimeout != null && (DateTime.Now - dir.LastAccessTime) > TimeSpan.FromSeconds(dir.SessionTimeout.Value);
                // No SessionTimeout means the session never expires; with SessionTimeout 300 and a
                // LastAccessTime six minutes ago, 360 seconds exceed 300 and the domain counts as
                // expired, since LastAccessTime is not updated here.
                if (!dir.IsAuthorized || expired)
                {
                    if (expired)
                    {
                        // Expiry clears this domain's flag and wipes the passwords and flags of
                        // every account in it and its subdomains before asking again.
                        dir.IsAuthorized = false;
                        ExpireAuthorization(dir);
                    }
                    // The prompt is built from the domain's "/"-separated path and the last user
                    // name; FileSystemContextBase.AuthRequest fills in the status, user name and
                    // password.
                    var frmArgs = new AuthRequest();
                    frmArgs.RequestContext = string.Format(ResourceProperties.ResourceString51, dir.Path("/"));
                    frmArgs.UserName = dir.UserName;
                    FileSystemContextBase.AuthRequest(frmArgs);
                    // A cancel returns before the cache or flag changes, so an expired domain
                    // stays unauthorized and the old cache entry remains.
                    if (frmArgs.Status == AuthStatus.UserCancel) return null;
                    var itm = new AuthResult(frmArgs.UserName, frmArgs.Password);
                    // Any status other than UserCancel is stored with the credentials and the
                    // domain is marked authorized, so later calls return this entry without
                    // prompting until the timeout passes.
                    itm.Status = frmArgs.Status;
                    if (!DataContext.CachedDocuments.ContainsKey(dir.Id))
                        DataContext.CachedDocuments.Add(dir.Id, itm);
                    else
                        DataContext.CachedDocuments[dir.Id] = itm;
                    dir.IsAuthorized = true;
                }

                AuthResult item;
                // An already authorized domain skips the prompt and comes straight here; id is set
                // only when an entry exists.
                if (DataContext.CachedDocuments.TryGetValue(dir.Id, out item))
                {
                    id = dir.Id;
                    return item;
                }
                else
                    return null;
            }

            return null;
        }

        /// <summary>
        /// Accounts must be non-null, while SubDomains may be null; the recursion reaches every
        /// nested subdomain.
        /// </summary>
        public static void ExpireAuthorization(Domain dm)
        {
            foreach (var bm in dm.Accounts)
            {
                bm.Password = null;
                bm.IsAuthorized = false;
            }
            if (dm.SubDomains != null)
            {
                foreach (var sc in dm.SubDomains)
                    ExpireAuthorization(sc);
            }
        }


        /// <summary>
        /// These getters return null when Data is empty or holds something other than an XmlNode.
        /// </summary>
        public static XmlNode GetXmlNode(this ParentLookup f)
        {
            return f.Data != null ? f.Data as XmlNode : null;
        }

        public static void SetXmlNode(this ParentLookup f, XmlNode xmlNode)
        {
            f.Data = xmlNode;
        }
        public static XmlNode GetXmlNode(this AccessTypeEntry f)
        {
            return f.Data != null ? f.Data as XmlNode : null;
        }

        public static void SetXmlNode(this AccessTypeEntry f, XmlNode xmlNode)
        {
            f.Data = xmlNode;
        }
        public static XmlNode GetXmlNode(this DataItem f)
        {
            return f.Data != null ? f.Data as XmlNode : null;
        }

        public static void SetXmlNode(this DataItem f, XmlNode xmlNode)
        {
            f.Data = xmlNode;
        }

        /// <summary>
        /// Finds the item's document by its DocumentKey in the shared DataContext.DocumentCache and
        /// gives null when the key is absent.
        /// </summary>
        public static ConfigDocuments GetDocument(this DataItem f)
        {
            ConfigDocuments doc;
            if (DataContext.DocumentCache.TryGetValue(f.DocumentKey, out doc))
                return doc;
            else
                return null;
        }

        public static void SetDocument(this DataItem f, ConfigDocuments doc)
        {
            // Assigning through the indexer adds or replaces, so the last document set for a key
            // wins.
            DataContext.DocumentCache[f.DocumentKey] = doc;
        }


        public static XmlNode GetXmlNode(this LogItem f)
        {
            return f.Data as XmlNode;
        }

        public static void SetXmlNode(this LogItem f, XmlNode xmlNode)
        {
            f.Data = xmlNode;
        }

        public static XmlNode GetXmlNode(this Domain f)
        {
            return f.Data != null ? f.Data as XmlNode : null;
        }

        public static void SetXmlNode(this Domain f, XmlNode xmlNode)
        {
            f.Data = xmlNode;
        }

        public static string Path(this Domain data, string separator)
        {
            // A domain with no parent gives just its own Name.
            var path = data.Name;
            for (var parent = data._parentDomain; parent != null; parent = parent._parentDomain)
            {
                // Segments are prepended walking up the parent domains. For example, a domain "c"
                // under "b" under "a" with separator "/" gives "a/b/c".
                path = parent.Name + separator + path;
            }
            return path;
        }

        public static DataItem Store(this Domain data)
        {
            for (var dir = data; dir != null; dir = dir._parentDomain)
            {
                // This returns the store of the nearest domain, starting with itself, that has
                // one (the top domain of a store, as GetOrCreateDomainChain reads it). It is null
                // if no ancestor has a store.
                if (dir._store != null) return dir._store;
            }
            return null;
        }

        public static ConfigDocuments GetDocumentForNode(this Domain data)
        {
            // Needs some domain in the chain to own a store, since GetDocument reads DocumentKey
            // from the store that Store returns.
            return GetDocument(Store(data));
        }

        public static XmlNode GetXmlNode(this AccountEntity f)
        {
            // Slot 0 holds a WeakReference, so the entity does not keep the node alive; once the
            // node is collected, Target is null and so is the result. SetXmlNode must have run
            // once Data is an array, or slot 0 is empty.
            var value = f.Data as object[];
            return value != null ? (value[0] as WeakReference).Target as XmlNode : null;
        }

        public static void SetXmlNode(this AccountEntity f, XmlNode xmlNode)
        {
            // Creates the two-slot array on first use and keeps any display name already in slot
            // 1; Data of another type is replaced.
            var value = f.Data as object[];
            if (value == null)
            {
                value = new object[2];
                f.Data = value;
            }
            value[0] = new WeakReference(xmlNode);
        }

        public static string GetDisplayName(this AccountEntity f)
        {
            // Slot 1 holds the display name, which Synchronize sets to the chosen record or domain
            // id.
            return f.Data != null ? (f.Data as object[])[1] as string : null;
        }

        public static void SetDisplayName(this AccountEntity f, string value)
        {
            var val = f.Data as object[];
            if (val == null)
            {
                val = new object[2];
                f.Data = val;
            }
            val[1] = value;
        }

        public static DriveEntry[] GetGroupMembers(this AccountEntity f)
        {
            List<DriveEntry> objs;
            if (GroupsByNode.TryGetValue(f, out objs))
                return objs.ToArray();
            else
                return new DriveEntry[0];
        }

        public static IProtocolConnection GetProtocol(this AccountEntity f)
        {
            IProtocolConnection svc;
            if (ProtocolsByNode.TryGetValue(f, out svc))
                return svc;
            else
                return null;
        }

        public static void SetProtocol(this AccountEntity f, IProtocolConnection value)
        {
            IProtocolConnection svc;
            // Adds the connection, or replaces it only when a different instance is given.
            if (!ProtocolsByNode.TryGetValue(f, out svc))
                ProtocolsByNode.Add(f, value);
            else if(svc != value)
                ProtocolsByNode[f] = value;
        }

        public static bool Synchronize(this AccountEntity root)
        {
            // A null name lets every eligible record be a candidate.
            return root.Synchronize(null);
        }

        public static bool Synchronize(this AccountEntity root, string name)
        {
            // Succeeds only when Domains is set and at least one visible record's store is enabled
            // and active; Store must find a store for each record's domain. An already authorized
            // root returns true without decoding anything.
            if (root.Domains != null && root.AccountRecords.Where(d => Store(d.Domain).IsEnabled.GetValueOrDefault() && Store(d.Domain).IsActive && d.Visible).Count() > 0)
            {
                if (!root.IsAuthorized)
                {
                    AccountRecord accessArea;
                    var candidates = root.AccountRecords.Where(d => Store(d.Domain).IsEnabled.GetValueOrDefault() && Store(d.Domain).IsActive && d.Visible && (name == null || d.Id == name));
                    // Exactly one candidate is taken at once and named by its record Id; zero or
                    // several go to SelectAccessAccountDomain, where false or null aborts.
                    // Otherwise the returned name is a domain Id, and Single throws unless exactly
                    // one visible record has that domain.
                    if (candidates.Count() == 1)
                    {
                        accessArea = candidates.Single();
                        name = accessArea.Id;
                    }
                    else
                    {
                        var bl = FileSystemContextBase.SelectAccessAccountDomain(candidates.ToList(), out name);
                        if (bl == false || bl == null) return false;
                        else
                            accessArea = root.AccountRecords.Where(d => d.Visible && d.Domain.Id == name).Single();
                    }


                    // Only Windows and AccountDefault owners can be decoded; any other owner
                    // returns false and leaves the root unauthorized.
                    string data = "";
                    if (accessArea.Owner == AccessLevel.EncodingType.Windows.ToString())
                    {
                        var dir = accessArea.Domain;
                        string psw;
                        // A Windows-owned area needs a live session for its domain (the one
                        // SaveEntries encodes it with). Without one, synchronization fails and the
                        // root stays unauthorized.
                        var sec = dir.GetSession(out psw);
                        if (sec == null)
                            return false;

                        // The area's stored data (its data node, as SaveEntries writes it) is
                        // decoded into data, which is parsed below.
                        accessArea.EncryptedData = accessArea.GetXmlNode().SelectSingleNode("data").InnerText.Trim();
                        var dec = new Base64AesGzipUtf8Decoder();
                        dec.Decode(sec, accessArea.EncryptedData, out data);

                    }
                    else if (accessArea.Owner == AccessLevel.EncodingType.AccountDefault.ToString())
                    {
                        // The default encoding decodes with a null key, so no session or prompt is
                        // needed.
                        accessArea.EncryptedData = accessArea.GetXmlNode().SelectSingleNode("data").InnerText.Trim();
                        var dec = new Base64GzipUtf8Decoder();
                        dec.Decode(null, accessArea.EncryptedData, out data);
                    }
                    else return false;

                    var docxml = new XmlDocument();
                    // With no resolver, external DTDs and entities named in the decoded text are
                    // not fetched; LoadXml throws on malformed text.
                    docxml.XmlResolver = null;
                    docxml.LoadXml(data);
                    // Expects the dataroot/usersec shape that SaveEntries writes, with a password
                    // attribute; a missing element or attribute throws.
                    var password_content = docxml.DocumentElement.SelectSingleNode("usersec").Attributes["password"].Value;
                    // Password and Note are assigned while IsInitializing is true, and Password
                    // only when it differs.
                    root.IsInitializing = true;
                    if (root.Password != password_content)
                        root.Password = password_content;

                    var xmlNote = docxml.DocumentElement.SelectSingleNode("note");
                    if (xmlNote != null)
                    {
                        foreach (XmlNode node in xmlNote.ChildNodes)
                        {
                            // Only CDATA children count, and with several the last one wins; a
                            // note with no CDATA leaves Note unchanged.
                            if (node.NodeType == XmlNodeType.CDATA)
                                root.Note = (node as XmlCDataSection).Value;
                        }
                    }

                    root.IsInitializing = false;
                    root.SetDisplayName(name);
                    root.IsAuthorized = true;

                }
                return true;

            }
            else return false;
        }

        public static bool Synchronize(this AssociatedEntity root)
        {
            return root.Synchronize(null);
        }

        public static bool Synchronize(this AssociatedEntity root, string name)
        {
            // This gate checks only visibility, so the candidate filter below may find none and
            // fall through to the picker.
            if (root.Domains != null && root.DomainRecords.Where(d => d.Visible).Count() > 0)
            {
                if (!root.IsAuthorized)
                {
                    DomainRecord accessArea;
                    var candidates = root.DomainRecords.Where(d => Store(d.Domain).IsEnabled.GetValueOrDefault() && Store(d.Domain).IsActive && d.Visible && (name == null || d.Id == name));
                    if (candidates.Count() == 1)
                    {
                        accessArea = candidates.Single();
                        name = accessArea.Id;
                    }
                    else
                    {
                        var bl = FileSystemContextBase.SelectAccessSecurityDomain(candidates.ToList(), out name);
                        if (bl == false || bl == null) return false;
                        else
                            accessArea = root.DomainRecords.Where(d => d.Visible && d.Domain.Id == name).Single();
                    }
                    // Nothing is decoded for associated entities; the owner must only be one of
                    // the two known encodings before the root is marked authorized.
                    if (accessArea.Owner != AccessLevel.EncodingType.Windows.ToString()
                        && accessArea.Owner != AccessLevel.EncodingType.AccountDefault.ToString())
                        return false;

                    root.IsInitializing = false;
                    root.SetDisplayName(name);
                    root.IsAuthorized = true;

                }
                return true;

            }
            else return false;
        }

        public static void SaveEntries(this AccountEntity root)
        {
            root.SaveEntries(null);
        }

        public static void SaveEntries(this AccountEntity root, string name)
        {
            string psw = null;
            // The password is escaped for use in an attribute, so a"b is written as a&quot;b,
            // while the note goes into the CDATA section unescaped.
            string header = "<dataroot>\r\n   <usersec password=\"" + SecurityElement.Escape(root.Password) + "\"></usersec>\r\n   <note><![CDATA[" + root.Note + "]]></note>\r\n</dataroot>";
            string Data = null;
            // Each matching visible record gets its own encoding of the same header; a null name
            // writes every visible record.
            foreach (var security_area in root.AccountRecords.Where(d => (name == null || d.Id == name) && d.Visible))
            {
                Data = null;
                if (security_area.Owner == AccessLevel.EncodingType.Windows.ToString())
                {
                    // A Windows record is encoded with its domain's session and skipped when no
                    // session is given, as on cancel; records with other owners are skipped too.
                    var sec = security_area.Domain.GetSession(out psw);
                    if (sec == null)
                    {
                        continue;
                    }
                    new Base64AesGzipUtf8Encoder().Encode(sec, header, out Data);
                }
                else if (security_area.Owner == AccessLevel.EncodingType.AccountDefault.ToString())
                {
                    new Base64GzipUtf8Encoder().Encode(null, header, out Data);
                }
                else
                {
                    continue;
                }

                // The record needs an XML node with a data child; only a change in trimmed text
                // rewrites it and sets IsLoaded on its store's document.
                var node = security_area.GetXmlNode().SelectSingleNode("data");
                if (node.InnerText.Trim() != Data.Trim())
                {
                    node.InnerText = Data.Trim();
                    Store(security_area.Domain).GetDocument().IsLoaded = true;
                }
            }

        }

        public static void StoreBinaryData(this AssociatedEntity root)
        {
            root.StoreBinaryData(null);
        }

        public static void StoreBinaryData(this AssociatedEntity root, string name)
        {
            string psw = null;
            string Data = null;
            // A null or empty buffer writes nothing; otherwise each matching record follows the
            // same flow as SaveEntries, using the binary encoders.
            if (root.BinaryData == null || root.BinaryData.Length == 0) return;
            foreach (var security_area in root.DomainRecords.Where(d => (name == null || d.Id == name) && d.Visible))
            {
                Data = null;
                if (security_area.Owner == AccessLevel.EncodingType.Windows.ToString())
                {
                    var sec = security_area.Domain.GetSession(out psw);
                    if (sec == null)
                    {
                        continue;
                    }
                    // ToArray makes a new copy of the buffer for each record it encodes.
                    new Base64AesGzipEncoder().Encode(sec, root.BinaryData.ToArray(), out Data);

                }
                else if (security_area.Owner == AccessLevel.EncodingType.AccountDefault.ToString())
                {
                    new Base64GzipEncoder().Encode(null, root.BinaryData.ToArray(), out Data);
                }
                else
                {
                    continue;
                }

                var node = security_area.GetXmlNode().SelectSingleNode("data");
                if (node.InnerText.Trim() != Data.Trim())
                {
                    node.InnerText = Data.Trim();
                    Store(security_area.Domain).GetDocument().IsLoaded = true;
                }
            }

        }

        public static XmlNode GetXmlNode(this AssociatedEntity f)
        {
            // Uses the same two-slot layout as AccountEntity: a weak node reference in slot 0 and
            // a display name in slot 1.
            var value = f.Data as object[];
            return value != null ? (value[0] as WeakReference).Target as XmlNode : null;
        }

        public static void SetXmlNode(this AssociatedEntity f, XmlNode xmlNode)
        {
            var value = f.Data as object[];
            if (value == null)
            {
                value = new object[2];
                f.Data = value;
            }
            value[0] = new WeakReference(xmlNode);
        }

        public static string GetDisplayName(this AssociatedEntity f)
        {
            return f.Data != null ? (f.Data as object[])[1] as string : null;
        }

        public static void SetDisplayName(this AssociatedEntity f, string value)
        {
            var val = f.Data as object[];
            if (val == null)
            {
                val = new object[2];
                f.Data = val;
            }
            val[1] = value;
        }

        public static XmlNode GetXmlNode(this AccountRecord f)
        {
            // A record's node is the one whose data child Synchronize decodes and SaveEntries
            // rewrites.
            return f.Data != null ? f.Data as XmlNode : null;
        }

        public static void SetXmlNode(this AccountRecord f, XmlNode xmlNode)
        {
            f.Data = xmlNode;
        }

        public static XmlNode GetXmlNode(this DomainRecord f)
        {
            return f.Data != null ? f.Data as XmlNode : null;
        }

        public static void SetXmlNode(this DomainRecord f, XmlNode xmlNode)
        {
            f.Data = xmlNode;
        }
    }
}
