/*
 * Collects compile-time constants: a capacity number, a settings file name, many mixed-case and
 * lowercase key strings, path and breadcrumb separators, and an internal provider identifier.
 * Nothing here runs; every member is a const read through the class name. C# copies public const
 * values into each assembly that uses them, so a change here reaches other assemblies only after
 * they are recompiled.
 */
namespace GarreLix.FileSystem.VShell.DataProviders
{
    /// <summary>
    /// The class is not static, so instances can be created, but they carry no state because every
    /// member is const.
    /// </summary>
    public class ConfigKeys
    {
        public const int DefaultCapacity               = 300;
        public const string SettingsFileName             = "ApplcationSettings.config";
        /// <summary>
        /// These seven keys mix capitals and underscores, unlike the lowercase keys from
        /// ConfigRootKey on, so a case-sensitive match must use this exact casing.
        /// </summary>
        public const string SpecialFoldersKey      = "Special_Folders";
        public const string NamedFoldersKey    = "Application_Named_Folders";
        public const string VirtualFoldersKey       = "Virtual_Folders";
        public const string DataProcFoldersKey = "Data_Proc_ApplicationSet_Folders";
        public const string BackupFoldersKey          = "Backup_Folders";
        public const string RemoteDomainsKey        = "Remote_Domains";
        public const string AccessTokenFoldersKey      = "AccessToken_Folders";
        public const string ConfigRootKey                   = "config_root";
        public const string SecurityStoragesKey              = "security_storages";
        public const string StoreRefKey                  = "store_ref";
        public const string SecurityDomainsKey              = "security_domains";
        /// <summary>
        /// DomainKey, DomainElement, DomainTag and DomainAttribute all hold "domain", so a string
        /// comparison against this value cannot tell which of them was meant.
        /// </summary>
        public const string DomainKey                = "domain";
        public const string DomainElement            = "domain";
        public const string AccountKey          = "account";
        public const string VirtualDiskKey                    = "vdisk";
        /// <summary>
        /// This holds the same "account" text as AccountKey, and AccountsKey differs from it only
        /// by the trailing s.
        /// </summary>
        public const string AccountElement        = "account";
        public const string AccountsKey      = "accounts";
        public const string RemoteSitesKey                = "remote_sites";
        public const string SiteKey                      = "site";
        public const string CategoryKey                = "category";
        public const string FolderKey                    = "folder";
        public const string DomainTag                = "domain";
        public const string DomainAttribute            = "domain";
        public const string AccessSecurityKey         = "access_security";
        public const string AccessTokenKey           = "access_token";
        public const string AccessKey                = "access";
        public const string FolderAccessKey      = "folder_access";
        public const string SiteZoneKey           = "site_zone";
        public const string PathKey                      = "path";
        public const string BackupDomainAccessKey     = "backup_domain_access";
        public const string SourcesKey                    = "sources";
        public const string BackupStoresKey           = "backup_stores";
        /// <summary>
        /// Unlike its neighbours, this key uses capitals and no underscore.
        /// </summary>
        public const string RemoteVirtualKey            = "RemoteVirtual";
        public const string IdKey                         = "id";
        public const string RefIdKey                      = "refId";
        public const string NameKey                       = "name";
        public const string DisplayNameKey               = "display_name";
        public const string ProtocolKey                   = "protocol";
        public const string PortKey                       = "port";
        public const string LogItemKey                     = "logitem";
        public const string RootKindKey                  = "root_kind";
        public const string RootEntryKey                 = "root_entry";
        public const string RootSelectKey               = "root_select";
        /// <summary>
        /// PathSeparator and AltPathSeparator are both "/", so splitting "a/b" on either one gives
        /// "a" and "b".
        /// </summary>
        public const string PathSeparator                          = "/";
        public const string AltPathSeparator                             = "/";
        /// <summary>
        /// The separator has a space on each side, so text placed between two names reads "A &gt;
        /// B" rather than "A&gt;B".
        /// </summary>
        public const string PathBreadcrumbSeparator                         = " > ";
        /// <summary>
        /// The two filter record keys differ only in that this one has "folder" where the next has
        /// "virtualfolder".
        /// </summary>
        public const string FolderFilterRecordsKey           = "folder_filter_records";
        public const string VirtualFolderFilterRecordsKey           = "virtualfolder_filter_records";
        public const string SetKindKey                  = "set_kind";
        public const string MemberKindKey               = "member_kind";
        public const string RecordKey                      = "record";
        public const string FilterExprKey                   = "filter_expr";
        public const string SorterExprKey                 = "sorter_expr";
        public const string LastTimestampKey                       = "last_tstmp";
        public const string UsedCountKey                   = "used_count";
        public const string IsDeletedKey                   = "is_deleted";
        public const string EntryIdKey                       = "entry_id";
        public const string DataProcApplicationsKey = "data_proc_applications";
        public const string ApplicationKey              = "application";
        public const string VersionKey                    = "version";
        public const string EditionKey                    = "edition";
        public const string FileExtensionsKey            = "file_extensions";
        public const string AppPathKey                   = "app_path";

        /// <summary>
        /// Being internal, this is reachable only within this assembly; its text is fixed at
        /// compile time and is not parsed into a Guid here.
        /// </summary>
        internal const string ProviderGuid = "bb25ead9-ae9b-4a51-9b19-f158e26ae5cd";
    }
}
