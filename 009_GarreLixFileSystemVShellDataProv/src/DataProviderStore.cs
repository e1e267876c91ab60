/*
 * Wires each entity type of the file-system data context to a shared provider and keeps the
 * program's XML documents: the application config, account settings, virtual folders, annotations
 * and histories. InitializeProviders subscribes the Apply*Binding callbacks to the context's load
 * events, compiles the file filter and loads every document from disk. The mutators after it edit
 * those documents in memory and set dirty flags. SaveConfig writes each flagged document and then
 * removes the subscriptions. InitializeProviders must run before any mutator, because the mutators
 * read DataContext documents without creating them, except the virtual-folder methods.
 */
#define DEBUG
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml;
using System.Windows;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Resources.Encoders;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using FolderGroup = GarreLix.FileSystem.Data.FileSystemVShellDB.FolderGroup;
using GarreLix.FileSystem.VShell.DataProviders.Properties;
using Microsoft.Win32;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public static partial class DataProviderStore
    {
        #region Internal Fields

        /// <summary>
        /// Backing flag for SettingsDirty. Account, site, store and vdisk mutators set it, and
        /// SaveAccountSystem clears it once AccountSystemSettings.xdb is written.
        /// </summary>
        static bool xAccountsChanged = false;
        /// <summary>
        /// Backing flag for VirtualFoldersDirty. It is set by the category and backup-source
        /// methods and read by SaveVirtualFolders, which never clears it, so every later save
        /// rewrites or deletes the file again.
        /// </summary>
        static bool xVirtualFoldersChanged = false;
        /// <summary>
        /// Backing flag for SettingsDirty2. SaveConfig clears it only after the encoded config file
        /// has been written.
        /// </summary>
        static bool xConfigFileChanged = false;
        /// <summary>
        /// InitAnnotationsCtx sets it and SaveAnnotations clears it, whether or not FoldersXml
        /// existed to be written.
        /// </summary>
        public static bool AnnotationsDirty = false;
        /// <summary>
        /// ResetFileSystemHistories sets it, and SaveFileSystemHistories clears it after writing
        /// FileSystemHistories.xdb.
        /// </summary>
        internal static bool FilterHistoriesDirty = false;

        #endregion // Internal Fields

        #region Internal Properties

        /// <summary>
        /// Marks RootDocument, the account system settings, as needing a write by
        /// SaveAccountSystem.
        /// </summary>
        public static bool SettingsDirty
        {
            get { return xAccountsChanged; }
            set { xAccountsChanged = value; }
        }

        /// <summary>
        /// Marks CategoryDocument as changed, so SaveVirtualFolders writes VirtualFolderSystem.vfs,
        /// or deletes it when the document is null.
        /// </summary>
        public static bool VirtualFoldersDirty
        {
            get { return xVirtualFoldersChanged; }
            set { xVirtualFoldersChanged = value; }
        }

        /// <summary>
        /// Marks ConfigDocument as changed, so the next SaveConfig re-encodes and writes it even
        /// when the encoded file already exists.
        /// </summary>
        internal static bool SettingsDirty2
        {
            get { return xConfigFileChanged; }
            set
            {
                xConfigFileChanged = value;
                // Only a true value also nulls DataContext.FolderNames. Any value held there is
                // dropped every time the config is marked changed, and clearing the flag leaves it
                // alone.
                if (value)
                    DataContext.FolderNames = null;
            }
        }

        #endregion // Internal Properties

        #region Private Fields

        /// <summary>
        /// File name of the encoded config, built from the plain name. The part before the last dot
        /// is "ApplcationSettings" and the part after it is "config", so the result is
        /// "ApplcationSettings.sconfig". InitializeProviders and SaveConfig both build their path
        /// from this, which keeps reading and writing on the same file.
        /// </summary>
        static string xConfigFileFormat
        {
            get
            {
                string lsPseudnParts = "ApplcationSettings.config".Substring(0, "ApplcationSettings.config".LastIndexOf('.'));
                string lsPseudnPartsExt = "ApplcationSettings.config".Substring("ApplcationSettings.config".LastIndexOf('.') + 1);
                return lsPseudnParts + ".s" + lsPseudnPartsExt;
            }
        }

        /// <summary>
        /// The pass phrase that goes into SecretKey together with xEncoderKey. The encode path in
        /// SaveConfig and the decode path in InitializeProviders build the key from the same pair,
        /// so a file written by one can be read by the other.
        /// </summary>
        static string xPassPhrase
        {
            get
            {
                return "<PASS_PHRASE>";
            }
        }

        /// <summary>
        /// The second half of the SecretKey pair used by both the encoder and the decoder.
        /// </summary>
        const string xEncoderKey = "<ENCODER_KEY>";

        /// <summary>
        /// Held in a field so that SaveConfig can unsubscribe the same delegate instance that
        /// InitializeProviders subscribed. Outside callers can also raise or swap it, since it is
        /// public.
        /// </summary>
        public static DomainEntityLoadedHandler DomainEntityHandler = null;

        /// <summary>
        /// Providers are created on the first bind of their entry type and then shared by every
        /// later entry of that type. Entries of one type therefore all hold the same provider
        /// object.
        /// </summary>
        static NullResourceSyncProvider nullResourceProvider = null;
        static ApplicationXmlSync applicationSync = null;
        static ViewModeProvider viewModeProvider = null;
        static VShellSyncProvider parentLookupSync = null;
        static SecurityDataProvider securityProvider = null;
        static AssociationDataProvider associationProvider = null;
        static VShellDataProvider2 dataItemProvider = null;
        static DomainSyncProvider domainProvider = null;
        static SiteZoneSyncProvider accountEntityProvider = null;
        static NullSiteSyncProvider siteContextProvider = null;
        static VShellAccessDataProvider domainEntityProvider = null;
        static RelatedItemsSync roleProvider = null;
        static SiteAccessSyncProvider associatedEntityProvider = null;
        static VShellNodeSynchronizer driveProvider = null;
        /// <summary>
        /// Public so other code can reach the provider for Folder entries. When it is created it
        /// copies the progress notifier current at that moment.
        /// </summary>
        public static FileEntryDataProvider FileProvider = null;
        /// <summary>
        /// Public instance shared by every ChangeSourceContext entry. It is created lazily in
        /// ApplyChangeSourceBinding.
        /// </summary>
        public static VShellDataProvider3 ChangeSourceProvider = null;
        static VShellApplicationProvider lookupResultProvider = null;
        static EntitySyncProvider itemSourceProvider = null;
        /// <summary>
        /// One ShareSyncProvider serves both folder and share node selectors. Whichever selector
        /// type binds first creates it.
        /// </summary>
        static ShareSyncProvider folderSelectorProvider = null;
        /// <summary>
        /// One ItemSelectorProvider serves both item and sub-item node selectors.
        /// </summary>
        static ItemSelectorProvider itemSelectorProvider = null;
        static ZoneSyncProvider fileSelectorProvider = null;
        static VShellEntitySyncProvider audioRequestProvider = null;
        static VShellFolderDataProvider videoRequestProvider = null;
        /// <summary>
        /// Public shared provider for FolderGroup entries, created on the first
        /// ApplyFolderGroupBinding.
        /// </summary>
        public static ContainerDataProvider FolderGroupProvider = null;
        /// <summary>
        /// Public shared provider for FolderItem entries, created on the first
        /// ApplyFolderItemBinding.
        /// </summary>
        public static NodeLookupSyncHandler FolderItemProvider = null;
        static FolderDataProvider childRecordProvider = null;
        static VShellDataProvider folderRecordProvider = null;
        static VDiskXmlSyncProvider containerProvider = null;

        /// <summary>
        /// Each handler is a single delegate built once over its provider's method, or over a
        /// DataContext method. Every entry of that type is then subscribed with the same delegate.
        /// Each bind adds a subscription, so binding one entry twice makes the provider see each
        /// change twice.
        /// </summary>
        static PropertyChangedEventHandler applicationChangedHandler = null;
        static PropertyChangedEventHandler accountEntityChangedHandler = null;
        static PropertyChangedEventHandler associatedEntityChangedHandler = null;
        static PropertyChangedEventHandler driveChangedHandler = null;
        static PropertyChangedEventHandler containerChangedHandler = null;
        static PropertyChangedEventHandler domainInfoChangedHandler = null;
        static PropertyChangedEventHandler refItemChangedHandler = null;
        static PropertyChangedEventHandler dataItemChangedHandler = null;
        static PropertyChangedEventHandler logItemChangedHandler = null;
        static PropertyChangedEventHandler domainChangedHandler = null;
        static PropertyChangedEventHandler folderRecordChangedHandler = null;
        static PropertyChangedEventHandler accountRecordChangedHandler = null;
        static PropertyChangedEventHandler domainRecordChangedHandler = null;
        static PropertyChangedEventHandler parentLookupChangedHandler = null;


        #endregion // Private Fields

        #region Entity Bindings

        /// <summary>
        /// Callback for ContentTypeEntryLoaded. It marks the entry bound and gives it the shared
        /// ViewModeProvider, creating that on the first call. No property-change handler is
        /// attached.
        /// </summary>
        public static void ApplyStorageBinding(ContentTypeEntry entry)
        {
            entry.IsBound = true;
            if (viewModeProvider == null)
                viewModeProvider = new ViewModeProvider();
            entry.DataProvider = viewModeProvider;
        }

        /// <summary>
        /// Callback for TypedItemLoaded. The entry gets the shared NullResourceSyncProvider, with
        /// no change handler.
        /// </summary>
        public static void ApplyFolderBinding(ITypedItem entry)
        {
            entry.IsBound = true;
            if (nullResourceProvider == null)
                nullResourceProvider = new NullResourceSyncProvider();
            entry.DataProvider = nullResourceProvider;
        }

        /// <summary>
        /// Callback for AppEntryLoaded. Besides the shared provider, it routes the entry's property
        /// changes to ApplicationXmlSync.HandleEntityPropertyChanged. The handler is built after
        /// the provider, because it binds to that instance.
        /// </summary>
        public static void ApplyFileBinding(AppEntry entry)
        {
            entry.IsBound = true;
            if (applicationSync == null)
                applicationSync = new ApplicationXmlSync();
            if (applicationChangedHandler == null)
                applicationChangedHandler = new PropertyChangedEventHandler(applicationSync.HandleEntityPropertyChanged);
            entry.DataProvider = applicationSync;
            entry.PropertyChanged += applicationChangedHandler;
        }

        /// <summary>
        /// Callback for ParentLookupLoaded. It attaches the shared VShellSyncProvider and sends
        /// property changes to its OnSettingPropertyChanged.
        /// </summary>
        public static void ApplyParentLookupBinding(ParentLookup entry)
        {
            entry.IsBound = true;
            if (parentLookupSync == null)
                parentLookupSync = new VShellSyncProvider();
            if (parentLookupChangedHandler == null)
                parentLookupChangedHandler = new PropertyChangedEventHandler(parentLookupSync.OnSettingPropertyChanged);
            entry.DataProvider = parentLookupSync;
            entry.PropertyChanged += parentLookupChangedHandler;
        }

        /// <summary>
        /// Callback for AccessTypeEntryLoaded. It gives the entry the shared SecurityDataProvider,
        /// with no change handler.
        /// </summary>
        public static void ApplyAccessTypeBinding(AccessTypeEntry entry)
        {
            entry.IsBound = true;
            if (securityProvider == null)
                securityProvider = new SecurityDataProvider();
            entry.DataProvider = securityProvider;
        }

        /// <summary>
        /// Callback for ChangeActionLoaded. It gives the entry the shared AssociationDataProvider.
        /// </summary>
        public static void ApplyChangeActionBinding(ChangeAction entry)
        {
            entry.IsBound = true;
            if (associationProvider == null)
                associationProvider = new AssociationDataProvider();
            entry.DataProvider = associationProvider;
        }

        /// <summary>
        /// Callback for DataItemLoaded. The handler is subscribed before the provider is assigned,
        /// so a change raised by setting DataProvider would already reach OnEntityPropertyChanged.
        /// </summary>
        public static void ApplyDataItemBinding(DataItem entry)
        {
            entry.IsBound = true;
            if (dataItemProvider == null)
                dataItemProvider = new VShellDataProvider2();
            if (dataItemChangedHandler == null)
                dataItemChangedHandler = new PropertyChangedEventHandler(dataItemProvider.OnEntityPropertyChanged);
            entry.PropertyChanged += dataItemChangedHandler;
            entry.DataProvider = dataItemProvider;
        }

        /// <summary>
        /// Callback for LogItemLoaded. No provider is assigned. The entry's property changes only
        /// go to DataContext.OnLogSettingsChanged.
        /// </summary>
        public static void ApplyLogItemBinding(LogItem entry)
        {
            entry.IsBound = true;
            if (logItemChangedHandler == null)
                logItemChangedHandler = new PropertyChangedEventHandler(DataContext.OnLogSettingsChanged);
            entry.PropertyChanged += logItemChangedHandler;
        }

        /// <summary>
        /// Callback for DomainLoaded. It subscribes DomainSyncProvider.OnPropertyChanged and then
        /// assigns the same shared provider.
        /// </summary>
        public static void ApplyDomainBinding(Domain entry)
        {
            entry.IsBound = true;
            if (domainProvider == null)
                domainProvider = new DomainSyncProvider();
            if (domainChangedHandler == null)
                domainChangedHandler = new PropertyChangedEventHandler(domainProvider.OnPropertyChanged);
            entry.PropertyChanged += domainChangedHandler;
            entry.DataProvider = domainProvider;
        }

        /// <summary>
        /// Callback for AccountEntityLoaded. It shares one SiteZoneSyncProvider and routes changes
        /// to its HandlePropertyChanged.
        /// </summary>
        public static void ApplyAccountEntityBinding(AccountEntity entry)
        {
            entry.IsBound = true;
            if (accountEntityProvider == null)
                accountEntityProvider = new SiteZoneSyncProvider();
            if (accountEntityChangedHandler == null)
                accountEntityChangedHandler = new PropertyChangedEventHandler(accountEntityProvider.HandlePropertyChanged);
            entry.PropertyChanged += accountEntityChangedHandler;
            entry.DataProvider = accountEntityProvider;
        }

        /// <summary>
        /// Callback for AssociatedEntityLoaded. It shares one SiteAccessSyncProvider and routes
        /// changes to its OnEntityPropertyChanged.
        /// </summary>
        public static void ApplyAssociatedEntityBinding(AssociatedEntity entry)
        {
            entry.IsBound = true;
            if (associatedEntityProvider == null)
                associatedEntityProvider = new SiteAccessSyncProvider();
            if (associatedEntityChangedHandler == null)
                associatedEntityChangedHandler = new PropertyChangedEventHandler(associatedEntityProvider.OnEntityPropertyChanged);
            entry.PropertyChanged += associatedEntityChangedHandler;
            entry.DataProvider = associatedEntityProvider;
        }

        /// <summary>
        /// Callback for SiteContextLoaded. It gives the entry the shared NullSiteSyncProvider.
        /// </summary>
        public static void ApplySiteContextBinding(SiteContext entry)
        {
            entry.IsBound = true;
            if (siteContextProvider == null)
                siteContextProvider = new NullSiteSyncProvider();
            entry.DataProvider = siteContextProvider;
        }

        /// <summary>
        /// Target of DomainEntityHandler. It gives each DomainEntity the shared
        /// VShellAccessDataProvider.
        /// </summary>
        public static void ApplyDomainEntityBinding(DomainEntity entry)
        {
            entry.IsBound = true;
            if (domainEntityProvider == null)
                domainEntityProvider = new VShellAccessDataProvider();
            entry.DataProvider = domainEntityProvider;
        }

        /// <summary>
        /// Callback for RoleLoaded. It gives each IRole the shared RelatedItemsSync provider.
        /// </summary>
        public static void ApplyRoleBinding(IRole entry)
        {
            entry.IsBound = true;
            if (roleProvider == null)
                roleProvider = new RelatedItemsSync();
            entry.DataProvider = roleProvider;
        }

        /// <summary>
        /// Callback for AccountRecordLoaded. Only the change handler is attached, pointing at
        /// DataContext.OnFileSystemItemChanged. No provider is set.
        /// </summary>
        public static void ApplyAccountRecordBinding(AccountRecord entry)
        {
            entry.IsBound = true;
            if (accountRecordChangedHandler == null)
                accountRecordChangedHandler = new PropertyChangedEventHandler(DataContext.OnFileSystemItemChanged);
            entry.PropertyChanged += accountRecordChangedHandler;
        }

        /// <summary>
        /// Callback for DomainRecordLoaded. Changes go to DataContext.OnFolderItemChanged, and no
        /// provider is set.
        /// </summary>
        public static void ApplyDomainRecordBinding(DomainRecord entry)
        {
            entry.IsBound = true;
            if (domainRecordChangedHandler == null)
                domainRecordChangedHandler = new PropertyChangedEventHandler(DataContext.OnFolderItemChanged);
            entry.PropertyChanged += domainRecordChangedHandler;
        }

        /// <summary>
        /// Callback for DriveEntryLoaded. It shares one VShellNodeSynchronizer and routes changes
        /// to its HandlePropertyChanged.
        /// </summary>
        public static void ApplyDriveEntryBinding(DriveEntry entry)
        {
            entry.IsBound = true;
            if (driveProvider == null)
                driveProvider = new VShellNodeSynchronizer();
            if (driveChangedHandler == null)
                driveChangedHandler = new PropertyChangedEventHandler(driveProvider.HandlePropertyChanged);
            entry.PropertyChanged += driveChangedHandler;
            entry.DataProvider = driveProvider;
        }

        /// <summary>
        /// Callback for FileRecordLoaded. The progress notifier is copied only when the provider is
        /// first created. A notifier assigned to FileSystemContextBase after that first bind does
        /// not reach FileProvider through this method.
        /// </summary>
        private static void ApplyFileRecordBinding(Folder entry)
        {
            entry.IsBound = true;
            if (FileProvider == null)
            {
                FileProvider = new FileEntryDataProvider();
                FileProvider.ProgressNotifier = FileSystemContextBase.ProgressNotifier;
            }
            entry.DataProvider = FileProvider;
        }

        /// <summary>
        /// Callback for ContainerEntryLoaded. It shares one VDiskXmlSyncProvider and routes changes
        /// to its OnPropertyChanged.
        /// </summary>
        private static void ApplyContainerEntryBinding(ContainerEntry entry)
        {
            entry.IsBound = true;
            if (containerProvider == null)
                containerProvider = new VDiskXmlSyncProvider();
            if (containerChangedHandler == null)
                containerChangedHandler = new PropertyChangedEventHandler(containerProvider.OnPropertyChanged);
            entry.PropertyChanged += containerChangedHandler;
            entry.DataProvider = containerProvider;
        }

        /// <summary>
        /// Callback for DomainInfoLoaded. Only a change handler is attached, pointing at
        /// DataContext.OnStoragePropertyChanged.
        /// </summary>
        private static void ApplyDomainInfoBinding(DomainInfo entry)
        {
            entry.IsBound = true;
            if (domainInfoChangedHandler == null)
                domainInfoChangedHandler = new PropertyChangedEventHandler(DataContext.OnStoragePropertyChanged);
            entry.PropertyChanged += domainInfoChangedHandler;
        }

        /// <summary>
        /// Callback for RefItemLoaded. Changes go to DataContext.OnRefIdChanged, and no provider is
        /// set.
        /// </summary>
        private static void ApplyRefItemBinding(RefItem entry)
        {
            entry.IsBound = true;
            if (refItemChangedHandler == null)
                refItemChangedHandler = new PropertyChangedEventHandler(DataContext.OnRefIdChanged);
            entry.PropertyChanged += refItemChangedHandler;
        }

        /// <summary>
        /// Callback for ChangeSourceLoaded. It assigns the public shared ChangeSourceProvider,
        /// creating it on the first call.
        /// </summary>
        private static void ApplyChangeSourceBinding(ChangeSourceContext entry)
        {
            entry.IsBound = true;
            if (ChangeSourceProvider == null)
                ChangeSourceProvider = new VShellDataProvider3();
            entry.DataProvider = ChangeSourceProvider;
        }

        /// <summary>
        /// Callback for LookupResultLoaded. It shares one VShellApplicationProvider.
        /// </summary>
        private static void ApplyLookupResultBinding(LookupResult entry)
        {
            entry.IsBound = true;
            if (lookupResultProvider == null)
                lookupResultProvider = new VShellApplicationProvider();
            entry.DataProvider = lookupResultProvider;
        }

        /// <summary>
        /// Callback for ItemSourceLoaded. It shares one EntitySyncProvider.
        /// </summary>
        public static void ApplyItemSourceBinding(ItemSourceContext entry)
        {
            entry.IsBound = true;
            if (itemSourceProvider == null)
                itemSourceProvider = new EntitySyncProvider();
            entry.DataProvider = itemSourceProvider;
        }

        /// <summary>
        /// Callback for FolderNodeSelectorLoaded. It uses the ShareSyncProvider that share
        /// selectors also use.
        /// </summary>
        private static void ApplyFolderNodeSelectorBinding(FolderNodeSelector entry)
        {
            entry.IsBound = true;
            if (folderSelectorProvider == null)
                folderSelectorProvider = new ShareSyncProvider();
            entry.DataProvider = folderSelectorProvider;
        }

        /// <summary>
        /// Callback for ShareNodeSelectorLoaded. It uses the same lazily created ShareSyncProvider
        /// as folder node selectors.
        /// </summary>
        private static void ApplyShareNodeSelectorBinding(ShareNodeSelector entry)
        {
            entry.IsBound = true;
            if (folderSelectorProvider == null)
                folderSelectorProvider = new ShareSyncProvider();
            entry.DataProvider = folderSelectorProvider;
        }

        /// <summary>
        /// Callback for ItemNodeSelectorLoaded. It shares its provider with sub-item selectors.
        /// </summary>
        public static void ApplyItemNodeSelectorBinding(ItemNodeSelector entry)
        {
            entry.IsBound = true;
            if (itemSelectorProvider == null)
                itemSelectorProvider = new ItemSelectorProvider();
            entry.DataProvider = itemSelectorProvider;
        }

        /// <summary>
        /// Callback for SubItemNodeSelectorLoaded. It uses the ItemSelectorProvider instance that
        /// item selectors use.
        /// </summary>
        public static void ApplySubItemNodeSelectorBinding(SubItemNodeSelector entry)
        {
            entry.IsBound = true;
            if (itemSelectorProvider == null)
                itemSelectorProvider = new ItemSelectorProvider();
            entry.DataProvider = itemSelectorProvider;
        }

        /// <summary>
        /// Callback for FileNodeSelectorLoaded. It shares one ZoneSyncProvider.
        /// </summary>
        private static void ApplyFileNodeSelectorBinding(FileNodeSelector entry)
        {
            entry.IsBound = true;
            if (fileSelectorProvider == null)
                fileSelectorProvider = new ZoneSyncProvider();
            entry.DataProvider = fileSelectorProvider;
        }

        /// <summary>
        /// Callback for AudioRequestLoaded. It shares one VShellEntitySyncProvider.
        /// </summary>
        public static void ApplyAudioRequestBinding(AudioRequestContext entry)
        {
            entry.IsBound = true;
            if (audioRequestProvider == null)
                audioRequestProvider = new VShellEntitySyncProvider();
            entry.DataProvider = audioRequestProvider;
        }

        /// <summary>
        /// Callback for VideoRequestLoaded. It shares one VShellFolderDataProvider.
        /// </summary>
        public static void ApplyVideoRequestBinding(VideoRequestContext entry)
        {
            entry.IsBound = true;
            if (videoRequestProvider == null)
                videoRequestProvider = new VShellFolderDataProvider();
            entry.DataProvider = videoRequestProvider;
        }

        /// <summary>
        /// Callback for ChildRecordLoaded. It shares one FolderDataProvider.
        /// </summary>
        private static void ApplyChildRecordBinding(ChildRecord entry)
        {
            entry.IsBound = true;
            if (childRecordProvider == null)
                childRecordProvider = new FolderDataProvider();
            entry.DataProvider = childRecordProvider;
        }

        /// <summary>
        /// Callback for FolderRecordLoaded. Unlike most bindings that also attach a handler, this
        /// one assigns the provider first and subscribes OnItemPropertyChanged afterwards.
        /// </summary>
        private static void ApplyFolderRecordBinding(FolderRecord entry)
        {
            entry.IsBound = true;
            if (folderRecordProvider == null)
                folderRecordProvider = new VShellDataProvider();
            entry.DataProvider = folderRecordProvider;
            if (folderRecordChangedHandler == null)
                folderRecordChangedHandler = new PropertyChangedEventHandler(folderRecordProvider.OnItemPropertyChanged);
            entry.PropertyChanged += folderRecordChangedHandler;
        }

        /// <summary>
        /// Callback for FolderGroupLoaded. It assigns the public shared FolderGroupProvider.
        /// </summary>
        public static void ApplyFolderGroupBinding(FolderGroup entry)
        {
            entry.IsBound = true;
            if (FolderGroupProvider == null)
                FolderGroupProvider = new ContainerDataProvider();
            entry.DataProvider = FolderGroupProvider;
        }

        /// <summary>
        /// Callback for FolderItemLoaded. It assigns the public shared FolderItemProvider.
        /// </summary>
        public static void ApplyFolderItemBinding(FolderItem entry)
        {
            entry.IsBound = true;
            if (FolderItemProvider == null)
                FolderItemProvider = new NodeLookupSyncHandler();
            entry.DataProvider = FolderItemProvider;
        }

        #endregion // Entity Bindings

        #region Public Methods

        /// <summary>
        /// Startup sequence. It subscribes every binding and loader callback, builds the file
        /// filter once, loads the config and data documents from disk, then reports the group as
        /// loaded. Each call adds another set of subscriptions to the static events. Calling it
        /// twice without SaveConfig in between therefore runs every callback twice per loaded
        /// entity.
        /// </summary>
        public static void InitializeProviders(RootSetGroupHost rootSetGroup)
        {
            // Created only once, so the instance subscribed here is the one SaveConfig later
            // removes.
            if (DomainEntityHandler == null)
                DomainEntityHandler = new DomainEntityLoadedHandler(ApplyDomainEntityBinding);
            FileSystemVShellDataContext.TypedItemLoaded += ApplyFolderBinding;
            // Callbacks named *Loading go to DataContext loaders rather than Apply* methods. They
            // populate collections, while the *Loaded callbacks attach providers to single
            // entities.
            FileSystemVShellDataContext.MediaTypesLoading += DataContext.RegisterMediaTypes;
            FileSystemVShellDataContext.AppEntryLoaded += ApplyFileBinding;
            FileSystemVShellDataContext.ContentTypeEntryLoaded += ApplyStorageBinding;
            FileSystemVShellDataContext.ContentTypesLoading += DataContext.RegisterContentTypes;
            FileSystemVShellDataContext.ParentLookupLoaded += ApplyParentLookupBinding;
            FileSystemVShellDataContext.RemoteSitesLoading += DataContext.LoadRemoteSites;
            FileSystemVShellDataContext.AccessTypeEntryLoaded += ApplyAccessTypeBinding;
            FileSystemVShellDataContext.AccessTypesLoading += DataContext.LoadAccessTypes;
            FileSystemVShellDataContext.ChangeActionLoaded += ApplyChangeActionBinding;
            FileSystemVShellDataContext.SecurityTypesLoading += DataContext.LoadSecurityTypes;
            FileSystemVShellDataContext.DataItemLoaded += ApplyDataItemBinding;
            FileSystemVShellDataContext.LogItemLoaded += ApplyLogItemBinding;
            FileSystemVShellDataContext.DomainLoaded += ApplyDomainBinding;
            FileSystemVShellDataContext.AccountEntityLoaded += ApplyAccountEntityBinding;
            FileSystemVShellDataContext.AssociatedEntityLoaded += ApplyAssociatedEntityBinding;
            FileSystemVShellDataContext.AccountRecordLoaded += ApplyAccountRecordBinding;
            FileSystemVShellDataContext.DomainRecordLoaded += ApplyDomainRecordBinding;
            FileSystemVShellDataContext.SiteContextLoaded += ApplySiteContextBinding;
            FileSystemVShellDataContext.DomainEntityLoaded += DomainEntityHandler;
            FileSystemVShellDataContext.RoleLoaded += ApplyRoleBinding;
            FileSystemVShellDataContext.DrivesLoading += DataContext.LoadDrivesAndShares;
            FileSystemVShellDataContext.FolderItemsLoading += DataContext.BuildFolderItems;
            FileSystemVShellDataContext.DriveEntryLoaded += ApplyDriveEntryBinding;
            FileSystemVShellDataContext.FileRecordLoaded += ApplyFileRecordBinding;
            FileSystemVShellDataContext.ChangeSourceLoaded += ApplyChangeSourceBinding;
            FileSystemVShellDataContext.LookupResultLoaded += ApplyLookupResultBinding;
            FileSystemVShellDataContext.ItemSourceLoaded += ApplyItemSourceBinding;
            FileSystemVShellDataContext.FolderNodeSelectorLoaded += ApplyFolderNodeSelectorBinding;
            FileSystemVShellDataContext.ShareNodeSelectorLoaded += ApplyShareNodeSelectorBinding;
            FileSystemVShellDataContext.ItemNodeSelectorLoaded += ApplyItemNodeSelectorBinding;
            FileSystemVShellDataContext.SubItemNodeSelectorLoaded += ApplySubItemNodeSelectorBinding;
            FileSystemVShellDataContext.FileNodeSelectorLoaded += ApplyFileNodeSelectorBinding;
            FileSystemVShellDataContext.AudioRequestLoaded += ApplyAudioRequestBinding;
            FileSystemVShellDataContext.VideoRequestLoaded += ApplyVideoRequestBinding;
            FileSystemVShellDataContext.ContainerEntryLoaded += ApplyContainerEntryBinding;
            FileSystemVShellDataContext.ChildRecordLoaded += ApplyChildRecordBinding;
            FileSystemVShellDataContext.FolderRecordLoaded += ApplyFolderRecordBinding;
            FileSystemVShellDataContext.DomainInfoLoaded += ApplyDomainInfoBinding;
            FileSystemVShellDataContext.RefItemLoaded += ApplyRefItemBinding;
            FileSystemVShellDataContext.FolderGroupLoaded += ApplyFolderGroupBinding;
            FileSystemVShellDataContext.FolderItemLoaded += ApplyFolderItemBinding;

            #region Initialize Expression External Invocations

            // The filter is compiled only when a FileFilter exists and no expression was built
            // earlier. Repeated initialization keeps the first compiled predicate, even if
            // FileFilter changes in between.
            if (FilterSettings.FileFilter != null && FileEntryDataProvider.FilterExpression == null)
            {
                string errors;
                // The filter becomes a lambda over a ChangeSourceContext named "d". ToExpression
                // builds the body against that same parameter object, which Expression.Lambda
                // requires.
                ParameterExpression d = System.Linq.Expressions.Expression.Parameter(typeof(ChangeSourceContext), "d");
                System.Linq.Expressions.Expression exprBody = FilterSettings.FileFilter.ToExpression(d, false, out errors);
                FileEntryDataProvider.FilterExpression = System.Linq.Expressions.Expression.Lambda<Func<ChangeSourceContext, bool>>(exprBody, new ParameterExpression[] { d });
                // FilterExpression keeps the expression tree and FilterPredicate keeps its
                // compiled delegate. Both stay static on FileEntryDataProvider for all file
                // entries.
                FileEntryDataProvider.FilterPredicate = FileEntryDataProvider.FilterExpression.Compile();
            }

            #endregion // Initialize Expression External Invocations

            // Config source order: the encoded ".sconfig" file wins, then the plain
            // ApplcationSettings.config, and otherwise an empty root. When only the plain file
            // exists, SaveConfig still writes the encoded file, because its own check sees that
            // file missing.
            if (File.Exists(FileSystemContextBase.AppDomainPath + "\\" + xConfigFileFormat))
            {
                // The whole file is read as UTF-8 text before decoding.
                StreamReader reader = new StreamReader(FileSystemContextBase.AppDomainPath + "\\" + xConfigFileFormat, Encoding.UTF8);
                DataContext.ConfigDocument = new XmlDocument();
                // The decoder is a chain applied in order: Base64, then AES with the SecretKey,
                // then gzip, then UTF-8 text. That reverses the encoder chain SaveConfig uses. The
                // explicit cast to the generic wrapper type selects the Decode overload that takes
                // a CipherKey.
                Base64AesGzipUtf8Decoder fd = new Base64AesGzipUtf8Decoder();
                SecretKey e = new SecretKey(xPassPhrase, xEncoderKey);
                string decodedText = null;
                ((EncoderWrapper<Base64Decoder, DecoderChain<AesCipher, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>>>)fd).Decode((CipherKey)e, reader.ReadToEnd(), out decodedText);
                // The reader is closed only after ReadToEnd has finished inside the Decode call.
                // An exception thrown by decoding skips this line.
                reader.Close();
                // The decoded string is parsed as ordinary XML, so DataContext.ConfigDocument ends
                // up the same whichever of the two files it came from.
                StringReader strReadr = new StringReader(decodedText);
                DataContext.ConfigDocument.Load(strReadr);
            }
            else if (File.Exists(FileSystemContextBase.AppDomainPath + "\\ApplcationSettings.config"))
            {
                // The plain config is loaded as is. SettingsDirty2 stays false here.
                DataContext.ConfigDocument = new XmlDocument();
                DataContext.ConfigDocument.Load(FileSystemContextBase.AppDomainPath + "\\ApplcationSettings.config");
            }
            else
            {
                DataContext.ConfigDocument = new XmlDocument();
                // With no config file, an empty root element keeps later SelectSingleNode calls on
                // DocumentElement working.
                DataContext.ConfigDocument.LoadXml("<config_root />");
                // The flag makes the next SaveConfig write this empty config out as the encoded
                // file.
                SettingsDirty2 = true;
            }

            // Account settings come from the mobile app data folder. When the file is missing,
            // RootDocument is null, and methods such as AddStoreRef and AddRemoteSite need
            // ResetSecurityStorage to build it first.
            if (File.Exists(FileSystemContextBase.MobileAppDataPath + "\\AccountSystemSettings.xdb"))
            {
                DataContext.RootDocument = new XmlDocument();
                DataContext.RootDocument.Load(FileSystemContextBase.MobileAppDataPath + "\\AccountSystemSettings.xdb");
            }
            else DataContext.RootDocument = null;

            // When the virtual-folder file is missing, CategoryDocument is null.
            // AddVirtualFolderCategory and AddBackupSource create it on demand, and
            // SaveVirtualFolders deletes the file while it stays null.
            if (File.Exists(DataContext.DatabasePath + "\\VirtualFolderSystem.vfs"))
            {
                DataContext.CategoryDocument = new XmlDocument();
                DataContext.CategoryDocument.Load(DataContext.DatabasePath + "\\VirtualFolderSystem.vfs");
            }
            else DataContext.CategoryDocument = null;

            // When the annotations file is missing, FoldersXml is null and SaveAnnotations writes
            // nothing.
            if (File.Exists(DataContext.DatabasePath + "\\FileSystemAnnotations.xml"))
            {
                DataContext.FoldersXml = new XmlDocument();
                DataContext.FoldersXml.Load(DataContext.DatabasePath + "\\FileSystemAnnotations.xml");
            }
            else DataContext.FoldersXml = null;

            // When the histories file is missing, LogXml is null until ResetFileSystemHistories
            // creates an empty one.
            if (File.Exists(DataContext.DatabasePath + "\\FileSystemHistories.xdb"))
            {
                DataContext.LogXml = new XmlDocument();
                DataContext.LogXml.Load(DataContext.DatabasePath + "\\FileSystemHistories.xdb");
            }
            else DataContext.LogXml = null;

            // The group is notified only after every document field has been assigned, so code
            // reacting to the load sees all of them set.
            rootSetGroup.NotifyLoaded(string.Empty);
        }

        /// <summary>
        /// Reacts to a rollback. Only DBRollbackSubgraph.AccountSettings causes work, and every
        /// other value returns at once.
        /// </summary>
        public static void ReloadMobileAccounts(DBRollbackSubgraph _1430492757)
        {
            DBRollbackSubgraph a = _1430492757;
            if (a != DBRollbackSubgraph.AccountSettings)
                return;

            // The in-memory account document is replaced by the file on disk, or by null when the
            // file is gone. SettingsDirty is left as it was, so a flag still set makes the next
            // SaveAccountSystem write the reloaded document.
            if (File.Exists(FileSystemContextBase.MobileAppDataPath + "\\AccountSystemSettings.xdb"))
            {
                DataContext.RootDocument = new XmlDocument();
                DataContext.RootDocument.Load(FileSystemContextBase.MobileAppDataPath + "\\AccountSystemSettings.xdb");
            }
            else DataContext.RootDocument = null;
        }

        /// <summary>
        /// Shutdown sequence. It writes the encoded config when it is flagged or missing, then
        /// saves the other documents and the root set group, and finally removes every subscription
        /// InitializeProviders added. showErrors only controls whether a failed config write shows
        /// a message box.
        /// </summary>
        public static void SaveConfig(bool showErrors)
        {
            if (SettingsDirty2 || !File.Exists(FileSystemContextBase.AppDomainPath + "\\" + xConfigFileFormat))
            {
                try
                {
                    // The document is serialized through WriteDocument into a string. Only the
                    // document element and its content are emitted, and that string is what gets
                    // encoded.
                    StringBuilder sb = new StringBuilder();
                    StringWriter writer = new StringWriter(sb);
                    XmlTextWriter xmlWriter = new XmlTextWriter(writer);
                    WriteDocument(DataContext.ConfigDocument, xmlWriter, true);
                    xmlWriter.Flush();
                    xmlWriter.Close();

                    // The encoder chain goes UTF-8, gzip, AES with the same SecretKey, then
                    // Base64. The output is text, which the plain StreamWriter below can write and
                    // the UTF-8 reader in InitializeProviders can read back.
                    Base64AesGzipUtf8Encoder fd = new Base64AesGzipUtf8Encoder();
                    SecretKey e = new SecretKey(xPassPhrase, xEncoderKey);
                    string encodedText = null;
                    ((EncoderWrapper<Base64Encoder, EncoderChain<AesCipher, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>>>)fd).Encode((CipherKey)e, sb.ToString(), out encodedText);
                    StreamWriter strWriter = new StreamWriter(FileSystemContextBase.AppDomainPath + "\\" + xConfigFileFormat);
                    strWriter.Write(encodedText);
                    strWriter.Close();

                    // The flag is cleared only after the file is fully written. An exception
                    // leaves it set, so the next SaveConfig tries again.
                    SettingsDirty2 = false;
                }
                catch
                {
                    // Any exception from serializing, encoding or writing is caught here. Without
                    // showErrors the failure is silent.
                    if (showErrors)
                        ShowSaveConfigError();
                }
            }

            // The remaining documents are saved even when the config write failed, each under its
            // own dirty flag.
            SaveAccountSystem();
            SaveVirtualFolders();
            SaveAnnotations();
            SaveFileSystemHistories();
            FileSystemContextBase.RootAccessRootSetGroup.SaveRootSetGroupData();
            // Removal mirrors InitializeProviders. Entities loaded after this point get no
            // provider or handler until InitializeProviders runs again.
            FileSystemVShellDataContext.TypedItemLoaded -= ApplyFolderBinding;
            FileSystemVShellDataContext.MediaTypesLoading -= DataContext.RegisterMediaTypes;
            FileSystemVShellDataContext.AppEntryLoaded -= ApplyFileBinding;
            FileSystemVShellDataContext.ContentTypeEntryLoaded -= ApplyStorageBinding;
            FileSystemVShellDataContext.ContentTypesLoading -= DataContext.RegisterContentTypes;
            FileSystemVShellDataContext.ParentLookupLoaded -= ApplyParentLookupBinding;
            FileSystemVShellDataContext.RemoteSitesLoading -= DataContext.LoadRemoteSites;
            FileSystemVShellDataContext.AccessTypeEntryLoaded -= ApplyAccessTypeBinding;
            FileSystemVShellDataContext.AccessTypesLoading -= DataContext.LoadAccessTypes;
            FileSystemVShellDataContext.ChangeActionLoaded -= ApplyChangeActionBinding;
            FileSystemVShellDataContext.SecurityTypesLoading -= DataContext.LoadSecurityTypes;
            FileSystemVShellDataContext.DataItemLoaded -= ApplyDataItemBinding;
            FileSystemVShellDataContext.LogItemLoaded -= ApplyLogItemBinding;
            FileSystemVShellDataContext.DomainLoaded -= ApplyDomainBinding;
            FileSystemVShellDataContext.AccountEntityLoaded -= ApplyAccountEntityBinding;
            FileSystemVShellDataContext.AssociatedEntityLoaded -= ApplyAssociatedEntityBinding;
            FileSystemVShellDataContext.AccountRecordLoaded -= ApplyAccountRecordBinding;
            FileSystemVShellDataContext.DomainRecordLoaded -= ApplyDomainRecordBinding;
            FileSystemVShellDataContext.SiteContextLoaded -= ApplySiteContextBinding;
            FileSystemVShellDataContext.DomainEntityLoaded -= DomainEntityHandler;
            FileSystemVShellDataContext.RoleLoaded -= ApplyRoleBinding;
            FileSystemVShellDataContext.DrivesLoading -= DataContext.LoadDrivesAndShares;
            FileSystemVShellDataContext.FolderItemsLoading -= DataContext.BuildFolderItems;
            FileSystemVShellDataContext.DomainEntityLoaded -= DomainEntityHandler;
            FileSystemVShellDataContext.DriveEntryLoaded -= ApplyDriveEntryBinding;
            FileSystemVShellDataContext.FileRecordLoaded -= ApplyFileRecordBinding;
            FileSystemVShellDataContext.ChangeSourceLoaded -= ApplyChangeSourceBinding;
            FileSystemVShellDataContext.LookupResultLoaded -= ApplyLookupResultBinding;
            FileSystemVShellDataContext.ItemSourceLoaded -= ApplyItemSourceBinding;
            FileSystemVShellDataContext.FolderNodeSelectorLoaded -= ApplyFolderNodeSelectorBinding;
            FileSystemVShellDataContext.ShareNodeSelectorLoaded -= ApplyShareNodeSelectorBinding;
            FileSystemVShellDataContext.ItemNodeSelectorLoaded -= ApplyItemNodeSelectorBinding;
            FileSystemVShellDataContext.SubItemNodeSelectorLoaded -= ApplySubItemNodeSelectorBinding;
            FileSystemVShellDataContext.FileNodeSelectorLoaded -= ApplyFileNodeSelectorBinding;
            FileSystemVShellDataContext.AudioRequestLoaded -= ApplyAudioRequestBinding;
            FileSystemVShellDataContext.VideoRequestLoaded -= ApplyVideoRequestBinding;
            FileSystemVShellDataContext.ContainerEntryLoaded -= ApplyContainerEntryBinding;
            FileSystemVShellDataContext.ChildRecordLoaded -= ApplyChildRecordBinding;
            FileSystemVShellDataContext.FolderRecordLoaded -= ApplyFolderRecordBinding;
            FileSystemVShellDataContext.DomainInfoLoaded -= ApplyDomainInfoBinding;
            FileSystemVShellDataContext.RefItemLoaded -= ApplyRefItemBinding;
            FileSystemVShellDataContext.FolderGroupLoaded -= ApplyFolderGroupBinding;
            FileSystemVShellDataContext.FolderItemLoaded -= ApplyFolderItemBinding;
        }

        /// <summary>
        /// Kept out of SaveConfig, so that only a failed save with showErrors loads WPF's
        /// PresentationFramework (Mono has none).
        /// </summary>
        static void ShowSaveConfigError()
        {
                        // Text and caption both come from project resources.
                        MessageBox.Show(Properties.Resources.ResourceString34, Properties.Resources.ResourceString67);
        }

        #region Sites and Accounts

        /// <summary>
        /// Replaces the account document with a fresh skeleton. It holds one active default
        /// store_ref, whose store is created for the current account's user name, plus empty
        /// remote_sites and access_security sections. Each section gets a new GUID id. The old
        /// RootDocument content is dropped.
        /// </summary>
        public static void ResetSecurityStorage()
        {
            // The current account's domain entity supplies the user name written into the new
            // store's default domain.
            DomainEntity __406065780 = FileSystemVShellDataContext.EntryStore.AccountDomains[DataContext.CurrentAccountId];
            string __489043172 = CreateSecurityStore(__406065780.UserName);
            DataContext.RootDocument = new XmlDocument();
            // Format slots: {0} is the storage section id, {1} the id returned by
            // CreateSecurityStore, {2} the RootKind enum name, and {3} and {4} new GUIDs for the
            // other two sections.
            DataContext.RootDocument.LoadXml(string.Format(@"<config_root>
    <security_storages id=""{0}"">
        <store_ref id=""{1}"" root_kind=""{2}"" root_entry=""AppData"" name=""MainSecurityStore"" active=""true"" update_pending=""false"" default=""true"" alloc_failed=""false""/>
    </security_storages>
    <remote_sites id=""{3}"">
    </remote_sites>
	<access_security id=""{4}"">
	</access_security>
</config_root>", Guid.NewGuid().ToString(), __489043172, RootEnums.RootKind.ApplicationData, Guid.NewGuid().ToString(), Guid.NewGuid().ToString()));
            SettingsDirty = true;
            // The security stores are reloaded after the flag is set, so the reload reads the new
            // skeleton.
            FileSystemContextBase.ReloadRootSet.Invoke(ReloadRootSetKinds.SecurityStores);
        }

        /// <summary>
        /// Adds a store_ref for a newly created store under security_storages. root_select is
        /// written only when non-empty and path only when non-null. The element starts with
        /// alloc_failed="true" and gets a temp_file path that no other ss_tmp file in tempdata uses
        /// yet. It needs RootDocument to have a security_storages child.
        /// </summary>
        public static void AddStoreRef(RootEnums.RootKind rootKind, string rootEntry, string rootSelect, string path = null, string name = "")
        {
            // The current account's user name becomes the username of the new store's default
            // domain.
            DomainEntity default_ = FileSystemVShellDataContext.EntryStore.AccountDomains[DataContext.CurrentAccountId];
            string __489043172 = CreateSecurityStore(default_.UserName);
            XmlNode loStoreNode = DataContext.RootDocument.DocumentElement.SelectSingleNode(@"security_storages");
            XmlNode r_newStorage = DataContext.RootDocument.CreateElement(@"store_ref");
            loStoreNode.AppendChild(r_newStorage);
            XmlAttribute lo_newAttr = DataContext.RootDocument.CreateAttribute(@"id");
            lo_newAttr.Value = __489043172;
            r_newStorage.Attributes.Append(lo_newAttr);
            lo_newAttr = DataContext.RootDocument.CreateAttribute(@"name");
            lo_newAttr.Value = name;
            r_newStorage.Attributes.Append(lo_newAttr);
            lo_newAttr = DataContext.RootDocument.CreateAttribute(@"root_kind");
            lo_newAttr.Value = rootKind.ToString();
            r_newStorage.Attributes.Append(lo_newAttr);
            lo_newAttr = DataContext.RootDocument.CreateAttribute(@"root_entry");
            lo_newAttr.Value = rootEntry;
            r_newStorage.Attributes.Append(lo_newAttr);
            if (!String.IsNullOrEmpty(rootSelect))
            {
                lo_newAttr = DataContext.RootDocument.CreateAttribute(@"root_select");
                lo_newAttr.Value = rootSelect;
                r_newStorage.Attributes.Append(lo_newAttr);
            }
            if (path != null)
            {
                lo_newAttr = DataContext.RootDocument.CreateAttribute(@"path");
                lo_newAttr.Value = path;
                r_newStorage.Attributes.Append(lo_newAttr);
            }
            lo_newAttr = DataContext.RootDocument.CreateAttribute(@"active");
            lo_newAttr.Value = @"true";
            r_newStorage.Attributes.Append(lo_newAttr);
            lo_newAttr = DataContext.RootDocument.CreateAttribute(@"update_pending");
            lo_newAttr.Value = @"false";
            r_newStorage.Attributes.Append(lo_newAttr);
            lo_newAttr = DataContext.RootDocument.CreateAttribute(@"alloc_failed");
            lo_newAttr.Value = @"true";
            r_newStorage.Attributes.Append(lo_newAttr);
            // Temp files live in DatabasePath\tempdata. A newly created directory starts numbering
            // at 0.
            string _tempPath = (DataContext.DatabasePath + @"\tempdata");
            int lnIndex = 0;
            if (!Directory.Exists(_tempPath))
                Directory.CreateDirectory(_tempPath);
            else
            {
                // Only names of the form ss_tmp_*.xml take part in choosing the next number.
                string[] e = Directory.GetFiles(_tempPath, @"ss_tmp_*.xml");
                if (e.Length > 0)
                {
                    // Picks the file with the highest number. Longer paths sort first, then text
                    // in descending order, so that "ss_tmp_10" beats "ss_tmp_9", which a plain
                    // text sort would not do. The directory part is the same for all of them, so
                    // length differences come from the number alone.
                    string f = e.OrderByDescending(d => d.Length).ThenByDescending(d => d.Substring(0, d.Length - ".xml".Length)).Take(1).Single();
                    f = f.Substring(f.LastIndexOf('\\') + 1);
                    // Parses the digits between "ss_tmp_" and ".xml" and adds one. For example
                    // "ss_tmp_10.xml" gives "10", so lnIndex becomes 11. A matching name whose
                    // middle is not an integer makes int.Parse throw.
                    lnIndex = int.Parse(f.Substring("ss_tmp_".Length, f.Length - "ss_tmp_".Length - ".xml".Length)) + 1;
                }
            }
            // For example the path becomes DatabasePath\tempdata\ss_tmp_11.xml. Only the name is
            // recorded here, and the file itself is not created.
            _tempPath = _tempPath + @"\ss_tmp_" + lnIndex + ".xml";
            lo_newAttr = DataContext.RootDocument.CreateAttribute(@"temp_file");
            lo_newAttr.Value = _tempPath;
            r_newStorage.Attributes.Append(lo_newAttr);
            SettingsDirty = true;
        }

        /// <summary>
        /// Appends a logitem to the root of the item's BackupDocument. It carries a new GUID id,
        /// the current UTC time in ticks, the level's enum name, the current account id as
        /// loggerId, and entryData as the text of a data child. No dirty flag of this class is
        /// touched.
        /// </summary>
        public static void AppendLogItem(DataItem item, LogEnums.LogLevel level, string entryData)
        {
            ConfigDocuments instance = FileSystemVShellHelpers.GetDocument(item);
            XmlNode a = instance.BackupDocument.CreateElement(@"logitem");
            XmlAttribute lo_newAttr = a.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            a.Attributes.Append(lo_newAttr);
            lo_newAttr = a.OwnerDocument.CreateAttribute(@"timestamp");
            // Ticks are stored as a raw 100-nanosecond count in UTC, so comparing entries does not
            // depend on culture or time zone.
            lo_newAttr.Value = DateTime.UtcNow.Ticks.ToString();
            a.Attributes.Append(lo_newAttr);
            lo_newAttr = a.OwnerDocument.CreateAttribute(@"log_level");
            lo_newAttr.Value = level.ToString();
            a.Attributes.Append(lo_newAttr);
            lo_newAttr = a.OwnerDocument.CreateAttribute(@"loggerId");
            lo_newAttr.Value = DataContext.CurrentAccountId;
            a.Attributes.Append(lo_newAttr);
            XmlNode node = a.OwnerDocument.CreateElement(@"data");
            a.AppendChild(node);
            node.InnerText = entryData;
            instance.BackupDocument.DocumentElement.AppendChild(a);
            instance.IsSaved = true;
        }

        /// <summary>
        /// Builds an in-memory security store holding one default domain. The domain gets a new id,
        /// a name taken from ResourceString33, the given username, expires_after="300" and
        /// inherit_key="false". The store is registered in DocumentCache under a new GUID, and that
        /// GUID is returned for use as a store_ref id. Nothing is written to disk here.
        /// </summary>
        public static string CreateSecurityStore(string username)
        {
            string storeId = null;
            ConfigDocuments a = new ConfigDocuments();
            storeId = Guid.NewGuid().ToString();
            a.IsLoaded = true;
            a.MainDocument = new XmlDocument();
            a.MainDocument.LoadXml(string.Format(@"<security_domains storeId=""{0}"">
    <domain id=""{1}"" name=""{2}"" username=""{3}"" expires_after=""300"" inherit_key=""false"" default=""true"">
    </domain>
</security_domains>", storeId, Guid.NewGuid().ToString(), Properties.Resources.ResourceString33, username));
            // AddOrUpdate with a replacing update function keeps exactly one entry per id. Because
            // the id is a new GUID, this is in practice an add.
            DataContext.DocumentCache.AddOrUpdate(storeId, a, (key, oldvalue) => a);
            return storeId;
        }

        /// <summary>
        /// Creates a remote site under remote_sites with empty name, protocol and domain. It adds
        /// an account for it to the default store and builds a site_zone, domain and vdisk chain
        /// whose vdisk accountId points at that account. Finally it flags the account settings and
        /// reloads the remote sites and then the root set.
        /// </summary>
        public static void AddRemoteSite()
        {
            XmlNode r_root = DataContext.RootDocument.DocumentElement.SelectSingleNode(@"remote_sites");
            XmlNode r_newEntry = DataContext.RootDocument.CreateElement(@"site");
            r_root.AppendChild(r_newEntry);
            // The site element was just created and has no children, so this lookup finds nothing
            // and an accounts child is created. AddAccountToDefaultStore below needs that child.
            XmlNode r_accounts = r_newEntry.SelectSingleNode(@"accounts");
            if (r_accounts == null)
            {
                r_accounts = r_root.OwnerDocument.CreateElement(@"accounts");
                r_newEntry.AppendChild(r_accounts);
            }

            // Must follow the accounts child above. The returned account id links the vdisk built
            // below to the store account created here.
            string r_id = AddAccountToDefaultStore(r_newEntry);

            string id = Guid.NewGuid().ToString();
            XmlAttribute lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = id;
            r_newEntry.Attributes.Append(lo_newAttr);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"name");
            lo_newAttr.Value = "";
            r_newEntry.Attributes.Append(lo_newAttr);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"protocol");
            lo_newAttr.Value = "";
            r_newEntry.Attributes.Append(lo_newAttr);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"domain");
            lo_newAttr.Value = "";
            r_newEntry.Attributes.Append(lo_newAttr);
            // accounts
            XmlNode lo_accounts = r_newEntry.OwnerDocument.CreateElement("accounts");
            r_newEntry.AppendChild(lo_accounts);
            // zone
            XmlNode r_site_zone = r_newEntry.OwnerDocument.CreateElement("site_zone");
            r_newEntry.AppendChild(r_site_zone);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            r_site_zone.Attributes.Append(lo_newAttr);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"name");
            lo_newAttr.Value = "";
            r_site_zone.Attributes.Append(lo_newAttr);
            // root
            XmlNode r_domain = r_newEntry.OwnerDocument.CreateElement("domain");
            r_site_zone.AppendChild(r_domain);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            r_domain.Attributes.Append(lo_newAttr);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"name");
            lo_newAttr.Value = "";
            r_domain.Attributes.Append(lo_newAttr);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"path");
            lo_newAttr.Value = "";
            r_domain.Attributes.Append(lo_newAttr);
            // vdisk
            XmlNode r_vdisk = r_newEntry.OwnerDocument.CreateElement("vdisk");
            r_domain.AppendChild(r_vdisk);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            r_vdisk.Attributes.Append(lo_newAttr);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"name");
            lo_newAttr.Value = "";
            r_vdisk.Attributes.Append(lo_newAttr);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"accountId");
            lo_newAttr.Value = r_id;
            r_vdisk.Attributes.Append(lo_newAttr);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"base_path");
            lo_newAttr.Value = @"";
            r_vdisk.Attributes.Append(lo_newAttr);
            lo_newAttr = r_newEntry.OwnerDocument.CreateAttribute(@"path_separator");
            lo_newAttr.Value = @"/";
            r_vdisk.Attributes.Append(lo_newAttr);

            // Remote sites are reloaded before the root set, so the root set is rebuilt from the
            // updated site list.
            SettingsDirty = true;
            // Load the root data sets
            FileSystemContextBase.ReloadRootSet.Invoke(ReloadRootSetKinds.RemoteSites);

            // Reload the root set
            FileSystemContextBase.ReloadRootSet.Invoke(ReloadRootSetKinds.RootSet);
        }

        /// <summary>
        /// Appends an account with empty name and username under the site's accounts. It mirrors
        /// that account in the first store_ref marked default='true', as an account under that
        /// store's default domain whose refId is the new site-side id. The break means at most one
        /// store gets the mirror. With no default store, only the site-side account exists. The
        /// site must already have an accounts child, and the store id must be present in
        /// DocumentCache.
        /// </summary>
        public static string AddAccountToDefaultStore(XmlNode site)
        {
            XmlNode d_accounts = site.SelectSingleNode(@"accounts");
            string d_id = Guid.NewGuid().ToString();
            XmlNode lo_account = site.OwnerDocument.CreateElement("account");
            d_accounts.AppendChild(lo_account);
            XmlAttribute lo_newAttr = site.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = d_id;
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = site.OwnerDocument.CreateAttribute(@"name");
            lo_newAttr.Value = "";
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = site.OwnerDocument.CreateAttribute(@"username");
            lo_newAttr.Value = "";
            lo_account.Attributes.Append(lo_newAttr);
            XmlNodeList storeNodes = DataContext.RootDocument.DocumentElement.SelectNodes(@"security_storages/store_ref[@default='true']");
            foreach (XmlNode storeNode in storeNodes)
            {
                // Looks up the store's in-memory documents by the store_ref id. The cache indexer
                // is used directly, so the store must have been registered, for example by
                // CreateSecurityStore.
                string storeId = storeNode.Attributes["id"].Value;
                ConfigDocuments s_store = DataContext.DocumentCache[storeId];
                XmlNode storeRootNode = s_store.MainDocument.DocumentElement.SelectSingleNode(@"domain[@default='true']");
                XmlNode writeableData = s_store.MainDocument.CreateElement("account");
                storeRootNode.AppendChild(writeableData);
                lo_newAttr = s_store.MainDocument.CreateAttribute(@"id");
                lo_newAttr.Value = Guid.NewGuid().ToString();
                writeableData.Attributes.Append(lo_newAttr);
                lo_newAttr = s_store.MainDocument.CreateAttribute(@"refId");
                lo_newAttr.Value = d_id;
                writeableData.Attributes.Append(lo_newAttr);
                lo_newAttr = s_store.MainDocument.CreateAttribute(@"available");
                lo_newAttr.Value = @"true";
                writeableData.Attributes.Append(lo_newAttr);
                lo_newAttr = s_store.MainDocument.CreateAttribute(@"encoding_type");
                lo_newAttr.Value = AccessLevel.EncodingType.Encrypted.ToString();
                writeableData.Attributes.Append(lo_newAttr);
                XmlNode rDataNode = s_store.MainDocument.CreateElement("data");
                writeableData.AppendChild(rDataNode);
                // Sets IsLoaded on the store holder after the account element has been added to
                // it.
                s_store.IsLoaded = true;
                break;
            }

            SettingsDirty = true;
            return d_id;
        }

        /// <summary>
        /// Like AddAccountToDefaultStore, but the mirror goes to the first store, in document
        /// order, that has a domain with the given id anywhere in its tree. Stores without that
        /// domain are skipped. If none has it, only the site-side account is created, and the
        /// returned id still identifies that.
        /// </summary>
        public static string AddAccountToSite(ParentLookup site, string domainId)
        {
            XmlNode d_site__xml = FileSystemVShellHelpers.GetXmlNode(site);
            XmlNode d_accounts = d_site__xml.SelectSingleNode(@"accounts");
            string d_id = Guid.NewGuid().ToString();
            XmlNode lo_account = d_site__xml.OwnerDocument.CreateElement("account");
            d_accounts.AppendChild(lo_account);
            XmlAttribute lo_newAttr = d_site__xml.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = d_id;
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = d_site__xml.OwnerDocument.CreateAttribute(@"name");
            lo_newAttr.Value = "";
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = d_site__xml.OwnerDocument.CreateAttribute(@"username");
            lo_newAttr.Value = "";
            lo_account.Attributes.Append(lo_newAttr);
            XmlNodeList storeNodes = DataContext.RootDocument.DocumentElement.SelectNodes(@"security_storages/store_ref");
            foreach (XmlNode storeNode in storeNodes)
            {
                string storeId = storeNode.Attributes["id"].Value;
                ConfigDocuments s_store = DataContext.DocumentCache[storeId];
                // "//domain" searches the whole store document, so nested domains match too, not
                // only direct children of the root.
                XmlNode storeRootNode = s_store.MainDocument.DocumentElement.SelectSingleNode(@"//domain[@id='" + domainId + @"']");
                if (storeRootNode == null)
                    continue;
                XmlNode writeableData = s_store.MainDocument.CreateElement("account");
                storeRootNode.AppendChild(writeableData);
                lo_newAttr = s_store.MainDocument.CreateAttribute(@"id");
                lo_newAttr.Value = Guid.NewGuid().ToString();
                writeableData.Attributes.Append(lo_newAttr);
                lo_newAttr = s_store.MainDocument.CreateAttribute(@"refId");
                lo_newAttr.Value = d_id;
                writeableData.Attributes.Append(lo_newAttr);
                lo_newAttr = s_store.MainDocument.CreateAttribute(@"available");
                lo_newAttr.Value = @"true";
                writeableData.Attributes.Append(lo_newAttr);
                lo_newAttr = s_store.MainDocument.CreateAttribute(@"encoding_type");
                lo_newAttr.Value = AccessLevel.EncodingType.Encrypted.ToString();
                writeableData.Attributes.Append(lo_newAttr);
                XmlNode rDataNode = s_store.MainDocument.CreateElement("data");
                writeableData.AppendChild(rDataNode);
                s_store.IsLoaded = true;
                break;
            }

            SettingsDirty = true;
            return d_id;
        }

        /// <summary>
        /// Adds an account reference for an AccountEntity under the domain found by id in the
        /// domain's own store document. The entry gets a new id, the entity's RefId,
        /// available="true", the Encrypted encoding type and an empty data child. SettingsDirty is
        /// not set, and only the store holder's IsLoaded flag changes.
        /// </summary>
        public static void AddAccountToDomain(Domain domain, AccountEntity account)
        {
            ConfigDocuments r_context = FileSystemVShellHelpers.GetDocumentForNode(domain);
            XmlNode __865653210 = r_context.MainDocument.DocumentElement.SelectSingleNode("//domain[@id='" + domain.DomainId + @"']");
            XmlNode lo_account = r_context.MainDocument.CreateElement("account");
            __865653210.AppendChild(lo_account);
            XmlAttribute lo_newAttr = r_context.MainDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = r_context.MainDocument.CreateAttribute(@"refId");
            lo_newAttr.Value = account.RefId;
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = r_context.MainDocument.CreateAttribute(@"available");
            lo_newAttr.Value = @"true";
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = r_context.MainDocument.CreateAttribute(@"encoding_type");
            lo_newAttr.Value = AccessLevel.EncodingType.Encrypted.ToString();
            lo_account.Attributes.Append(lo_newAttr);

            XmlNode rDataNode = r_context.MainDocument.CreateElement("data");
            lo_account.AppendChild(rDataNode);
            r_context.IsLoaded = true;
        }

        /// <summary>
        /// Same as the AccountEntity overload, but the refId comes from an AccountRecord.
        /// </summary>
        public static void AddAccountToDomain(Domain domain, AccountRecord account)
        {
            ConfigDocuments r_context = FileSystemVShellHelpers.GetDocumentForNode(domain);
            XmlNode _4899828 = r_context.MainDocument.DocumentElement.SelectSingleNode("//domain[@id='" + domain.DomainId + @"']");
            XmlNode lo_account = r_context.MainDocument.CreateElement("account");
            _4899828.AppendChild(lo_account);
            XmlAttribute lo_newAttr = r_context.MainDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = r_context.MainDocument.CreateAttribute(@"refId");
            lo_newAttr.Value = account.RefId;
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = r_context.MainDocument.CreateAttribute(@"available");
            lo_newAttr.Value = @"true";
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = r_context.MainDocument.CreateAttribute(@"encoding_type");
            lo_newAttr.Value = AccessLevel.EncodingType.Encrypted.ToString();
            lo_account.Attributes.Append(lo_newAttr);

            XmlNode rDataNode = r_context.MainDocument.CreateElement("data");
            lo_account.AppendChild(rDataNode);
            r_context.IsLoaded = true;
        }

        /// <summary>
        /// Finds the account child whose id attribute equals the record's EntryId and removes it
        /// from the domain in the store document. The id matched is the child's own id, not its
        /// refId.
        /// </summary>
        public static void RemoveAccountFromDomain(Domain domain, AccountRecord account)
        {
            ConfigDocuments r_context = FileSystemVShellHelpers.GetDocumentForNode(domain);
            XmlNode _4899828 = r_context.MainDocument.DocumentElement.SelectSingleNode("//domain[@id='" + domain.DomainId + @"']");
            XmlNode lo_account = (_4899828.SelectSingleNode(@"account[@id='" + account.EntryId + @"']"));
            _4899828.RemoveChild(lo_account);
            r_context.IsLoaded = true;
        }

        /// <summary>
        /// Adds an access element to the domain, with a new id, the entity's RefId,
        /// available="true", the Encrypted encoding type and an empty data child.
        /// </summary>
        public static void AddAccessToDomain(Domain domain, AssociatedEntity access)
        {
            ConfigDocuments r_context = FileSystemVShellHelpers.GetDocumentForNode(domain);
            XmlNode __865653210 = r_context.MainDocument.DocumentElement.SelectSingleNode("//domain[@id='" + domain.DomainId + @"']");
            XmlNode lo_account = r_context.MainDocument.CreateElement("access");
            __865653210.AppendChild(lo_account);
            XmlAttribute lo_newAttr = r_context.MainDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = r_context.MainDocument.CreateAttribute(@"refId");
            lo_newAttr.Value = access.RefId;
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = r_context.MainDocument.CreateAttribute(@"available");
            lo_newAttr.Value = @"true";
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = r_context.MainDocument.CreateAttribute(@"encoding_type");
            lo_newAttr.Value = AccessLevel.EncodingType.Encrypted.ToString();
            lo_account.Attributes.Append(lo_newAttr);

            XmlNode rDataNode = r_context.MainDocument.CreateElement("data");
            lo_account.AppendChild(rDataNode);
            r_context.IsLoaded = true;
        }

        /// <summary>
        /// Same as the AssociatedEntity overload. The DomainRecord is cast to DomainEntry to read
        /// its RefId.
        /// </summary>
        public static void AddAccessToDomain(Domain domain, DomainRecord access)
        {
            ConfigDocuments r_context = FileSystemVShellHelpers.GetDocumentForNode(domain);
            XmlNode __865653210 = r_context.MainDocument.DocumentElement.SelectSingleNode("//domain[@id='" + domain.DomainId + @"']");
            XmlNode lo_account = r_context.MainDocument.CreateElement("access");
            __865653210.AppendChild(lo_account);
            XmlAttribute lo_newAttr = r_context.MainDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = r_context.MainDocument.CreateAttribute(@"refId");
            lo_newAttr.Value = ((DomainEntry)access).RefId;
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = r_context.MainDocument.CreateAttribute(@"available");
            lo_newAttr.Value = @"true";
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = r_context.MainDocument.CreateAttribute(@"encoding_type");
            lo_newAttr.Value = AccessLevel.EncodingType.Encrypted.ToString();
            lo_account.Attributes.Append(lo_newAttr);

            XmlNode rDataNode = r_context.MainDocument.CreateElement("data");
            lo_account.AppendChild(rDataNode);
            r_context.IsLoaded = true;
        }

        /// <summary>
        /// Removes the access child whose id attribute equals the record's EntryId, cast through
        /// DomainEntry.
        /// </summary>
        public static void RemoveAccessFromDomain(Domain domain, DomainRecord access)
        {
            ConfigDocuments r_context = FileSystemVShellHelpers.GetDocumentForNode(domain);
            XmlNode _4899828 = r_context.MainDocument.DocumentElement.SelectSingleNode("//domain[@id='" + domain.DomainId + @"']");
            XmlNode lo_account = (_4899828.SelectSingleNode(@"access[@id='" + ((DomainEntry)access).EntryId + @"']"));
            _4899828.RemoveChild(lo_account);
            r_context.IsLoaded = true;
        }

        /// <summary>
        /// Adds a top-level domain directly under the store's root element, with
        /// inherit_key="false", and sets the store holder's IsLoaded.
        /// </summary>
        public static void AddDomain(DataItem store)
        {
            ConfigDocuments r_context = DataContext.DocumentCache[((DocumentNode)store).StoreId];
            XmlNode access_ = r_context.MainDocument.DocumentElement;
            AddDomain(access_, false);
            r_context.IsLoaded = true;
        }

        /// <summary>
        /// Adds a child domain under the given domain, with inherit_key="true". The loop first
        /// walks up ParentDomain until it reaches a domain that has a StoreItem, so that the right
        /// store holder in DocumentCache gets IsLoaded set. Some ancestor must have a StoreItem,
        /// otherwise ParentDomain eventually becomes null and the loop throws.
        /// </summary>
        public static void AddDomain(Domain domain)
        {
            Domain r_current = domain;
            DataItem r_store = r_current.StoreItem;
            while (r_store == null)
            {
                r_current = r_current.ParentDomain;
                r_store = r_current.StoreItem;
            }
            ConfigDocuments r_context = DataContext.DocumentCache[((DocumentNode)r_store).StoreId];
            XmlNode access_ = FileSystemVShellHelpers.GetXmlNode(domain);
            AddDomain(access_, true);
            r_context.IsLoaded = true;
        }

        /// <summary>
        /// Appends a domain with a new id, empty name and username, expires_after="300" and the
        /// given inherit_key. It writes no default attribute and sets no dirty flag, so callers
        /// decide how the change is recorded.
        /// </summary>
        internal static void AddDomain(XmlNode access_, bool inheritKey)
        {
            XmlNode _4899828 = access_;
            XmlNode lo_account = _4899828.OwnerDocument.CreateElement("domain");
            _4899828.AppendChild(lo_account);
            XmlAttribute lo_newAttr = _4899828.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = _4899828.OwnerDocument.CreateAttribute(@"name");
            lo_newAttr.Value = "";
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = _4899828.OwnerDocument.CreateAttribute(@"username");
            lo_newAttr.Value = "";
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = _4899828.OwnerDocument.CreateAttribute(@"expires_after");
            lo_newAttr.Value = @"300";
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = _4899828.OwnerDocument.CreateAttribute(@"inherit_key");
            lo_newAttr.Value = inheritKey ? "true" : "false";
            lo_account.Attributes.Append(lo_newAttr);
        }

        /// <summary>
        /// Appends an empty-named site_zone with a new id under the site's XML node and flags the
        /// account settings.
        /// </summary>
        public static void AddSiteZone(ParentLookup site)
        {
            XmlNode d_addedTo_ = FileSystemVShellHelpers.GetXmlNode(site);
            XmlNode lo_account = d_addedTo_.OwnerDocument.CreateElement("site_zone");
            d_addedTo_.AppendChild(lo_account);
            XmlAttribute lo_newAttr = d_addedTo_.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = d_addedTo_.OwnerDocument.CreateAttribute(@"name");
            lo_newAttr.Value = "";
            lo_account.Attributes.Append(lo_newAttr);
            SettingsDirty = true;
        }

        /// <summary>
        /// The FolderRecord overload differs only in how the parent node is found, through
        /// ProviderExtensions.GetPrimaryNode.
        /// </summary>
        public static void AddSiteZone(FolderRecord site)
        {
            XmlNode d_addedTo_ = ProviderExtensions.GetPrimaryNode(site);
            XmlNode lo_account = d_addedTo_.OwnerDocument.CreateElement("site_zone");
            d_addedTo_.AppendChild(lo_account);
            XmlAttribute lo_newAttr = d_addedTo_.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            lo_account.Attributes.Append(lo_newAttr);
            lo_newAttr = d_addedTo_.OwnerDocument.CreateAttribute(@"name");
            lo_newAttr.Value = "";
            lo_account.Attributes.Append(lo_newAttr);
            SettingsDirty = true;
        }

        /// <summary>
        /// Appends a domain with empty name and path under the record's node and gives it a vdisk
        /// for accountId. The dirty flag comes from AddVDisk.
        /// </summary>
        public static void AddSiteDomain(FolderRecord site, string accountId)
        {
            XmlNode d_addedTo_ = ProviderExtensions.GetPrimaryNode(site);
            XmlNode lo_root = d_addedTo_.OwnerDocument.CreateElement("domain");
            d_addedTo_.AppendChild(lo_root);
            XmlAttribute lo_newAttr = d_addedTo_.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            lo_root.Attributes.Append(lo_newAttr);
            lo_newAttr = d_addedTo_.OwnerDocument.CreateAttribute(@"name");
            lo_newAttr.Value = "";
            lo_root.Attributes.Append(lo_newAttr);
            lo_newAttr = d_addedTo_.OwnerDocument.CreateAttribute(@"path");
            lo_newAttr.Value = "";
            lo_root.Attributes.Append(lo_newAttr);
            AddVDisk(lo_root, accountId);
        }

        /// <summary>
        /// Resolves the container entry's primary XML node and appends the vdisk there.
        /// </summary>
        public static void AddVDisk(ContainerEntry siteDomain, string accountId)
        {
            XmlNode d_addedTo_ = VirtualFolderExtensions.GetPrimaryNode(siteDomain);
            AddVDisk(d_addedTo_, accountId);
        }

        /// <summary>
        /// Appends a vdisk with a new id, empty name and base_path, the given accountId and "/" as
        /// path separator, then flags the account settings.
        /// </summary>
        internal static void AddVDisk(XmlNode d_addedTo_, string accountId)
        {
            XmlNode lo_vdisk = d_addedTo_.OwnerDocument.CreateElement("vdisk");
            d_addedTo_.AppendChild(lo_vdisk);
            XmlAttribute lo_newAttr = d_addedTo_.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            lo_vdisk.Attributes.Append(lo_newAttr);
            lo_newAttr = d_addedTo_.OwnerDocument.CreateAttribute(@"name");
            lo_newAttr.Value = "";
            lo_vdisk.Attributes.Append(lo_newAttr);
            lo_newAttr = d_addedTo_.OwnerDocument.CreateAttribute(@"accountId");
            lo_newAttr.Value = accountId;
            lo_vdisk.Attributes.Append(lo_newAttr);
            lo_newAttr = d_addedTo_.OwnerDocument.CreateAttribute(@"base_path");
            lo_newAttr.Value = @"";
            lo_vdisk.Attributes.Append(lo_newAttr);
            lo_newAttr = d_addedTo_.OwnerDocument.CreateAttribute(@"path_separator");
            lo_newAttr.Value = @"/";
            lo_vdisk.Attributes.Append(lo_newAttr);
            SettingsDirty = true;
        }

        /// <summary>
        /// Resolves the ChildRecord's data node and appends a new folder to it.
        /// </summary>
        public static void AddSiteFolder(ChildRecord folder)
        {
            AddSiteFolder(VShellDataNodeExtensions.GetDataXmlNode(folder));
        }

        /// <summary>
        /// Resolves the FolderRecord's primary node and appends a new folder to it.
        /// </summary>
        public static void AddSiteFolder(FolderRecord folder)
        {
            AddSiteFolder(ProviderExtensions.GetPrimaryNode(folder));
        }

        /// <summary>
        /// The new folder gets a new GUID id and the default name ResourceString42, and the account
        /// settings are flagged.
        /// </summary>
        internal static void AddSiteFolder(XmlNode __749995830)
        {
            XmlNode lo_folder = __749995830.OwnerDocument.CreateElement("folder");
            __749995830.AppendChild(lo_folder);
            XmlAttribute lo_newAttr = __749995830.OwnerDocument.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            lo_folder.Attributes.Append(lo_newAttr);
            lo_newAttr = __749995830.OwnerDocument.CreateAttribute(@"name");
            lo_newAttr.Value = Properties.Resources.ResourceString42;
            lo_folder.Attributes.Append(lo_newAttr);
            SettingsDirty = true;
        }

        /// <summary>
        /// Adds a virtual folder category with an empty root folder to the virtual folders data and reloads the virtual folders.
        /// </summary>
        /// <param name="Category"></param>
        public static void AddVirtualFolderCategory(string Category)
        {
            AddVirtualFolderCategory(Category, true);
        }

        /// <summary>
        /// Finds or creates a category and always appends a new root folder to it, named
        /// ResourceString42 with a new id, which it returns. When CategoryDocument is null, it
        /// first creates the document with a virtual_folder_system root. An existing category is
        /// looked up by its id attribute, while a new one gets the argument as its name and a GUID
        /// id.
        /// </summary>
        static XmlNode AddVirtualFolderCategory(string Category, bool Refresh)
        {
            XmlNode lo_category;
            if (DataContext.CategoryDocument == null)
            {
                DataContext.CategoryDocument = new XmlDocument();

                XmlNode r_newRoot = DataContext.CategoryDocument.CreateElement("virtual_folder_system");
                DataContext.CategoryDocument.AppendChild(r_newRoot);

                lo_category = DataContext.CategoryDocument.CreateElement("category");
                DataContext.CategoryDocument.DocumentElement.AppendChild(lo_category);
                XmlAttribute lo_newAttr = DataContext.CategoryDocument.CreateAttribute(@"name");
                lo_newAttr.Value = Category;
                lo_category.Attributes.Append(lo_newAttr);
            }
            else
            {
                lo_category = DataContext.CategoryDocument.DocumentElement.SelectSingleNode(@"category[@id='" + Category + @"']");
                if (lo_category == null)
                {
                    lo_category = DataContext.CategoryDocument.CreateElement("category");
                    DataContext.CategoryDocument.DocumentElement.AppendChild(lo_category);
                    XmlAttribute lo_newAttr = DataContext.CategoryDocument.CreateAttribute(@"name");
                    lo_newAttr.Value = Category;
                    lo_category.Attributes.Append(lo_newAttr);
                }
            }

            // Categories created above, or found without an id, get a GUID id. Existing ids are
            // kept.
            XmlAttribute r_categoryIdAttr = lo_category.Attributes[@"id"];
            if (r_categoryIdAttr == null)
            {
                r_categoryIdAttr = DataContext.CategoryDocument.CreateAttribute(@"id");
                r_categoryIdAttr.Value = Guid.NewGuid().ToString();
                lo_category.Attributes.Append(r_categoryIdAttr);
            }

            XmlNode rRootVFolder = DataContext.CategoryDocument.CreateElement("folder");
            lo_category.AppendChild(rRootVFolder);

            XmlAttribute lo_newRootAttr = DataContext.CategoryDocument.CreateAttribute(@"name");
            lo_newRootAttr.Value = Properties.Resources.ResourceString42;
            rRootVFolder.Attributes.Append(lo_newRootAttr);

            lo_newRootAttr = DataContext.CategoryDocument.CreateAttribute(@"id");
            lo_newRootAttr.Value = Guid.NewGuid().ToString();
            rRootVFolder.Attributes.Append(lo_newRootAttr);
            // Refreshs the root
            VirtualFoldersDirty = true;
            // Refresh=false lets AddBackupSource rename the returned folder before any reload.
            if (Refresh)
                FileSystemContextBase.LoadVirtualFoldersDel.Invoke(null);

            return rRootVFolder;
        }

        /// <summary>
        /// Adds the folder's path as a source of the backup virtual folder with the given name in
        /// the Backup_Folders category. The category, the folder and its sources and backup_stores
        /// lists are created where missing, and a ref with the same url is not added twice. It then
        /// refreshes that category and reloads the virtual folders, passing the callback on.
        /// </summary>
        public static void AddBackupSource(Folder folder, string __2020944981, AsyncCallback _866523342)
        {
            XmlNode backup_vfolder;
            if (DataContext.CategoryDocument == null)
            {
                // With no document yet, the category and its root folder come from
                // AddVirtualFolderCategory without a refresh. The root folder is then renamed to
                // the requested name.
                backup_vfolder = AddVirtualFolderCategory(@"Backup_Folders", false);
                backup_vfolder.Attributes[@"name"].Value = __2020944981;
            }
            else
            {
                // An existing category is matched by id 'Backup_Folders', while a category created
                // here gets that text as its name and a GUID id.
                XmlNode backup_category = DataContext.CategoryDocument.DocumentElement.SelectSingleNode(@"category[@id='Backup_Folders']");
                if (backup_category == null)
                {
                    backup_category = DataContext.CategoryDocument.CreateElement("category");

                    XmlAttribute r_nameAttr = DataContext.CategoryDocument.CreateAttribute(@"name");
                    r_nameAttr.Value = @"Backup_Folders";
                    backup_category.Attributes.Append(r_nameAttr);

                    r_nameAttr = DataContext.CategoryDocument.CreateAttribute(@"id");
                    r_nameAttr.Value = Guid.NewGuid().ToString();
                    backup_category.Attributes.Append(r_nameAttr);

                    DataContext.CategoryDocument.DocumentElement.AppendChild(backup_category);
                }

                // The backup folder is matched by its name attribute, so one folder exists per
                // name within the category.
                backup_vfolder = backup_category.SelectSingleNode(@"folder[@name='" + __2020944981 + @"']");
                if (backup_vfolder == null)
                {
                    backup_vfolder = DataContext.CategoryDocument.CreateElement("folder");
                    backup_category.AppendChild(backup_vfolder);

                    XmlAttribute lo_newAttr = DataContext.CategoryDocument.CreateAttribute(@"name");
                    lo_newAttr.Value = __2020944981;
                    backup_vfolder.Attributes.Append(lo_newAttr);

                    lo_newAttr = DataContext.CategoryDocument.CreateAttribute(@"id");
                    lo_newAttr.Value = Guid.NewGuid().ToString();
                    backup_vfolder.Attributes.Append(lo_newAttr);
                }
            }

            XmlNode r_backupVFList = backup_vfolder.SelectSingleNode(@"sources");
            if (r_backupVFList == null)
            {
                r_backupVFList = DataContext.CategoryDocument.CreateElement("sources");
                backup_vfolder.AppendChild(r_backupVFList);
            }

            // A source is keyed by the folder's path in the url attribute. Adding the same folder
            // twice leaves a single ref.
            XmlNode r_sourceItem = r_backupVFList.SelectSingleNode(@"ref[@url='" + VirtualFolderExtensions.Path(folder) + @"']");
            if (r_sourceItem == null)
            {
                r_sourceItem = DataContext.CategoryDocument.CreateElement("ref");
                r_backupVFList.AppendChild(r_sourceItem);

                XmlAttribute lo_newAttr = DataContext.CategoryDocument.CreateAttribute(@"url");
                lo_newAttr.Value = VirtualFolderExtensions.Path(folder);
                r_sourceItem.Attributes.Append(lo_newAttr);

                lo_newAttr = DataContext.CategoryDocument.CreateAttribute(@"container");
                lo_newAttr.Value = @"true";
                r_sourceItem.Attributes.Append(lo_newAttr);
            }

            XmlNode r_backupStoresList = backup_vfolder.SelectSingleNode(@"backup_stores");
            if (r_backupStoresList == null)
            {
                r_backupStoresList = DataContext.CategoryDocument.CreateElement("backup_stores");
                backup_vfolder.AppendChild(r_backupStoresList);
            }

            VirtualFoldersDirty = true;
            // Refreshs the sub-category
            FileSystemContextBase.RefreshEntryCateg.Invoke(@"Backup_Folders", true);
            // Refreshs the virtual folders
            FileSystemContextBase.LoadVirtualFoldersDel.Invoke(_866523342);
        }

        #endregion // Sites and Accounts

        #endregion // Public Methods

        #region Saving

        /// <summary>
        /// Saves the open security stores and, if changed, the account and site settings.
        /// </summary>
        public static void SaveAccountSystem()
        {
            // Each open document's item is cast with "as", so an item that is not a DataItem
            // reaches SaveDocument as null.
            foreach (OpenDocumentNode __173046026 in FileSystemContextBase.GetOpenDocumentsDel.Invoke())
                DataContext.SaveDocument(__173046026.Item as DataItem);

            if (SettingsDirty)
            {
                // Written with four-space indentation. Because WriteDocument emits only the
                // document element, any XML declaration or comments outside the root are not
                // written.
                using (XmlTextWriter node = new XmlTextWriter(new StreamWriter(FileSystemContextBase.MobileAppDataPath + "\\AccountSystemSettings.xdb")))
                {
                    node.Indentation = 4;
                    node.Formatting = System.Xml.Formatting.Indented;
                    WriteDocument(DataContext.RootDocument, node, true);
                    node.Flush();
                    node.Close();
                }
                SettingsDirty = false;
            }
        }

        /// <summary>
        /// Saves virtual folders data if updated, or deletes the data file when there is no data.
        /// </summary>
        public static void SaveVirtualFolders()
        {
            // The flag is not cleared after saving.
            if (VirtualFoldersDirty)
            {
                if (DataContext.CategoryDocument != null)
                {
                    using (XmlTextWriter node = new XmlTextWriter(new StreamWriter(DataContext.DatabasePath + "\\VirtualFolderSystem.vfs")))
                    {
                        node.Indentation = 4;
                        node.Formatting = System.Xml.Formatting.Indented;
                        WriteDocument(DataContext.CategoryDocument, node, true);
                        node.Flush();
                        node.Close();
                    }
                }
                else if (File.Exists(DataContext.DatabasePath + "\\VirtualFolderSystem.vfs"))
                    File.Delete(DataContext.DatabasePath + "\\VirtualFolderSystem.vfs");
            }
        }

        /// <summary>
        /// Replaces the histories with an empty filesystem_histories root and flags it, so the next
        /// save overwrites FileSystemHistories.xdb.
        /// </summary>
        public static void ResetFileSystemHistories()
        {
            DataContext.LogXml = new XmlDocument();
            DataContext.LogXml.LoadXml("<filesystem_histories></filesystem_histories>");
            FilterHistoriesDirty = true;
        }

        /// <summary>
        /// Saves the histories of file/folder information
        /// </summary>
        public static void SaveFileSystemHistories()
        {
            if (FilterHistoriesDirty)
            {
                using (XmlTextWriter node = new XmlTextWriter(new StreamWriter(DataContext.DatabasePath + "\\FileSystemHistories.xdb")))
                {
                    node.Indentation = 4;
                    node.Formatting = System.Xml.Formatting.Indented;
                    WriteDocument(DataContext.LogXml, node, true);
                    node.Flush();
                    node.Close();
                }
                FilterHistoriesDirty = false;
            }
        }

        #endregion // Saving

        #region Processing Applications

        /// <summary>
        /// Records an application under data_proc_applications in the config, matched by its file
        /// path without regard to case. Empty name or version arguments fall back to the app's own
        /// values. A new entry gets name, version, edition, the file id as id, an empty default
        /// file_extensions and app_path. An existing entry has only the attributes that differ
        /// updated, so re-registering unchanged values leaves SettingsDirty2 untouched.
        /// </summary>
        public static void RegisterApplication(
            LookupResult app,
            string edition,
            string name = null,
            string version = null)
        {
            if (String.IsNullOrEmpty(name))
                name = app.AppName;
            if (String.IsNullOrEmpty(version))
                version = app.AppVersion;
            string path = ItemPathExtensions.Path((ChangeSourceContext)app);
            XmlNode lo_processorApp = null;
            XmlAttribute lo_newAttr;
            // The section is created under the config root on first use.
            XmlNode lo_newProcessorApp = DataContext.ConfigDocument.DocumentElement.SelectSingleNode(@"data_proc_applications");
            if (lo_newProcessorApp == null)
            {
                lo_newProcessorApp = DataContext.ConfigDocument.CreateElement("data_proc_applications");
                DataContext.ConfigDocument.DocumentElement.AppendChild(lo_newProcessorApp);
            }

            XmlNodeList n_existingProcsApps = lo_newProcessorApp.SelectNodes(@"application");
            foreach (XmlNode __932515168 in n_existingProcsApps)
            {
                // Each existing application needs an app_path child. Paths are trimmed and
                // lowercased on both sides, so "C:\App\X.exe" and "c:\app\x.exe" match the same
                // entry.
                string app_path = __932515168.SelectSingleNode(@"app_path").InnerText.Trim();
                if (path.ToLower() == app_path.ToLower())
                {
                    lo_processorApp = __932515168;
                    break;
                }
            }

            if (lo_processorApp == null)
            {
                lo_processorApp = DataContext.ConfigDocument.CreateElement("application");
                lo_newProcessorApp.AppendChild(lo_processorApp);

                lo_newAttr = DataContext.ConfigDocument.CreateAttribute(@"name");
                lo_newAttr.Value = name;
                lo_processorApp.Attributes.Append(lo_newAttr);
                lo_newAttr = DataContext.ConfigDocument.CreateAttribute(@"version");
                lo_newAttr.Value = version;
                lo_processorApp.Attributes.Append(lo_newAttr);
                lo_newAttr = DataContext.ConfigDocument.CreateAttribute(@"edition");
                lo_newAttr.Value = edition;
                lo_processorApp.Attributes.Append(lo_newAttr);
                lo_newAttr = DataContext.ConfigDocument.CreateAttribute(@"id");
                lo_newAttr.Value = ((FileFields)app).FileId;
                lo_processorApp.Attributes.Append(lo_newAttr);

                XmlNode n_fileExtsNode = DataContext.ConfigDocument.CreateElement("file_extensions");
                lo_processorApp.AppendChild(n_fileExtsNode);
                lo_newAttr = DataContext.ConfigDocument.CreateAttribute(@"type");
                lo_newAttr.Value = @"default";
                n_fileExtsNode.Attributes.Append(lo_newAttr);
                XmlNode lo_appPathNode = DataContext.ConfigDocument.CreateElement("app_path");
                lo_processorApp.AppendChild(lo_appPathNode);
                // app_path is written after file_extensions. SetApplicationExtensions relies on
                // this order when it inserts other extension lists before app_path.
                lo_appPathNode.InnerText = path;

                SettingsDirty2 = true;
            }
            else
            {
                // Each attribute is compared separately. For example, a call that changes only the
                // version rewrites just that attribute and still flags the config.
                if (lo_processorApp.Attributes[@"name"].Value != name)
                {
                    lo_processorApp.Attributes[@"name"].Value = name;
                    SettingsDirty2 = true;
                }
                if (lo_processorApp.Attributes[@"version"].Value != version)
                {
                    lo_processorApp.Attributes[@"version"].Value = version;
                    SettingsDirty2 = true;
                }
                if (lo_processorApp.Attributes[@"edition"].Value != edition)
                {
                    lo_processorApp.Attributes[@"edition"].Value = edition;
                    SettingsDirty2 = true;
                }
            }
        }

        /// <summary>
        /// Removes the application with a matching path, compared the same case-insensitive way as
        /// in RegisterApplication. It does nothing when the section or a matching entry is missing.
        /// </summary>
        public static void UnregisterApplication(LookupResult app)
        {
            XmlNode lo_existingProcsApps = DataContext.ConfigDocument.DocumentElement.SelectSingleNode(@"data_proc_applications");
            if (lo_existingProcsApps == null)
                return;
            string path = ItemPathExtensions.Path((ChangeSourceContext)app);
            XmlNodeList n_existingProcsApps = lo_existingProcsApps.SelectNodes(@"application");
            XmlNode lo_processorApp = null;
            foreach (XmlNode __932515168 in n_existingProcsApps)
            {
                string app_path = __932515168.SelectSingleNode(@"app_path").InnerText.Trim();
                if (path.ToLower() == app_path.ToLower())
                {
                    lo_processorApp = __932515168;
                    break;
                }
            }

            if (lo_processorApp != null)
            {
                lo_existingProcsApps.RemoveChild(lo_processorApp);
                SettingsDirty2 = true;
            }
        }

        /// <summary>
        /// Writes one segment of the app's '|'-separated Extensions string into the file_extensions
        /// element of type extType for the matching application. The data_proc_applications section
        /// must already exist. A missing element for the type is created just before app_path.
        /// </summary>
        public static void SetApplicationExtensions(AppEntry fileExtApp, string extType)
        {
            string path = ItemPathExtensions.Path((ChangeSourceContext)fileExtApp.Executable);
            XmlNode lo_existingProcsApps = DataContext.ConfigDocument.DocumentElement.SelectSingleNode(@"data_proc_applications");
            XmlNodeList n_existingProcsApps = lo_existingProcsApps.SelectNodes(@"application");
            XmlNode lo_processedFileExts = null;
            foreach (XmlNode __932515168 in n_existingProcsApps)
            {
                string app_path = __932515168.SelectSingleNode(@"app_path").InnerText.Trim();
                if (path.ToLower() == app_path.ToLower())
                {
                    lo_processedFileExts = __932515168.SelectSingleNode(@"file_extensions[@type='" + extType + @"']");
                    if (lo_processedFileExts == null)
                    {
                        lo_processedFileExts = DataContext.ConfigDocument.CreateElement("file_extensions");
                        XmlNode lo_temp = __932515168.SelectSingleNode(@"app_path");
                        __932515168.InsertBefore(lo_processedFileExts, lo_temp);
                        XmlAttribute lo_newAttr = __932515168.OwnerDocument.CreateAttribute(@"type");
                        lo_newAttr.Value = extType;
                        lo_processedFileExts.Attributes.Append(lo_newAttr);
                    }
                    // The element's text is compared with the whole Extensions string, not with
                    // the chosen segment. The segment is written, and the config flagged, whenever
                    // the two differ.
                    if (lo_processedFileExts.InnerText != ((ApplicationInfo)fileExtApp).Extensions)
                    {
                        // Segment 0 is used for "default", 1 for "audio" and 2 for "video", with
                        // trailing spaces, tabs, commas and semicolons trimmed. For example
                        // ".txt,.log;|.mp3|.mp4," with "video" gives ".mp4". The string needs at
                        // least as many segments as the chosen index needs, or the indexer throws.
                        // Any other extType leaves the text unchanged but still flags the config.
                        string[] lo_value = ((ApplicationInfo)fileExtApp).Extensions.Split('|');
                        if (extType == @"default")
                            lo_processedFileExts.InnerText = lo_value[0].TrimEnd(new char[] { ' ', '\t', ',', ';' });
                        else if (extType == @"audio")
                            lo_processedFileExts.InnerText = lo_value[1].TrimEnd(new char[] { ' ', '\t', ',', ';' });
                        else if (extType == @"video")
                            lo_processedFileExts.InnerText = lo_value[2].TrimEnd(new char[] { ' ', '\t', ',', ';' });
                        SettingsDirty2 = true;
                    }
                    break;
                }
            }
        }

        #endregion // Processing Applications


        #region Annotations

        /// <summary>
        /// Initializes the annotations context to empty.
        /// </summary>
        private static void InitAnnotationsCtx()
        {
            // Starts a new empty annotations document and flags it, so the next SaveAnnotations
            // overwrites FileSystemAnnotations.xml.
            DataContext.FoldersXml = new XmlDocument();
            DataContext.FoldersXml.LoadXml("<filesystem_annotations></filesystem_annotations>");
            AnnotationsDirty = true;
        }

        /// <summary>
        /// Appends an item to the given parent in FoldersXml and returns it. The item gets a new
        /// id, an empty notetitle, a UTC createtime, the current account as authorId and an empty
        /// CDATA section for the note text. AnnotationsDirty is not set here.
        /// </summary>
        private static XmlNode AddNoteItem(XmlNode __1066776806)
        {
            XmlNode lo_note = DataContext.FoldersXml.CreateElement("item");
            XmlAttribute lo_newAttr;
            lo_newAttr = DataContext.FoldersXml.CreateAttribute(@"id");
            lo_newAttr.Value = Guid.NewGuid().ToString();
            lo_note.Attributes.Append(lo_newAttr);
            lo_newAttr = DataContext.FoldersXml.CreateAttribute(@"notetitle");
            lo_newAttr.Value = "";
            lo_note.Attributes.Append(lo_newAttr);
            lo_newAttr = DataContext.FoldersXml.CreateAttribute(@"createtime");
            DateTime utc;
            lo_newAttr.Value = FormatUtcTimestamp(out utc);
            lo_note.Attributes.Append(lo_newAttr);
            lo_newAttr = DataContext.FoldersXml.CreateAttribute(@"authorId");
            lo_newAttr.Value = DataContext.CurrentAccountId;
            lo_note.Attributes.Append(lo_newAttr);

            XmlCDataSection lo_del = DataContext.FoldersXml.CreateCDataSection("");
            lo_note.AppendChild(lo_del);

            __1066776806.AppendChild(lo_note);
            return lo_note;
        }

        /// <summary>
        /// Formats the current UTC time as "yyyy-MM-dd HH:mm:ss.fff" followed by "+00:00", with the
        /// invariant culture so the digits and separators do not depend on the user's locale. The
        /// same DateTime is handed back through d, so callers can store both forms of one instant.
        /// </summary>
        internal static string FormatUtcTimestamp(out DateTime d)
        {
            d = DateTime.UtcNow;
            return d.ToString(@"yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "+00:00";
        }

        /// <summary>
        /// Saves the stored annotations/notes.
        /// </summary>
        public static void SaveAnnotations()
        {
            // A change flagged by any of the three annotation groups also triggers the write.
            // Their IsChanged flags are not reset here, only AnnotationsDirty is.
            if (AnnotationsDirty ||
                BackupFolderAnnotations.IsChanged ||
                ConfigAppAnnotations.IsChanged ||
                ProcessingAppAnnotations.IsChanged)
            {
                if (DataContext.FoldersXml != null)
                {
                    using (XmlTextWriter node = new XmlTextWriter(new StreamWriter(DataContext.DatabasePath + "\\FileSystemAnnotations.xml")))
                    {
                        node.Indentation = 4;
                        node.Formatting = System.Xml.Formatting.Indented;
                        WriteDocument(DataContext.FoldersXml, node, true);
                        node.Flush();
                        node.Close();
                    }
                }
                // The flag is cleared even when FoldersXml was null and nothing was written.
                AnnotationsDirty = false;
            }
        }

        #endregion // Annotations


        #region Virtual Folder Paths

        /// <summary>
        /// Builds a slash-separated name path for a folder found anywhere under the category named
        /// Virtual_Folders. It walks up while the parent is still a folder element. For example,
        /// folder C inside B inside A gives "A/B/C". An unknown id gives "". CategoryDocument and
        /// that category must exist.
        /// </summary>
        public static string GetVirtualFolderPath(string id)
        {
            XmlNode r_category = DataContext.CategoryDocument.DocumentElement.SelectSingleNode(@"category[@name='Virtual_Folders']");
            XmlNode r_folder = r_category.SelectSingleNode(@".//folder[@id='" + id + @"']");
            if (r_folder == null)
                return "";
            string path = r_folder.Attributes["name"].Value;
            for (XmlNode r_parent = r_folder.ParentNode; r_parent.LocalName == "folder"; r_parent = r_parent.ParentNode)
                path = r_parent.Attributes["name"].Value + "/" + path;
            return path;
        }

        /// <summary>
        /// Returns the ids from the top-level folder down to the requested one. The stack is pushed
        /// leaf first, and ToArray yields items in pop order, so C inside B inside A gives [A, B,
        /// C]. An unknown id gives an empty array.
        /// </summary>
        public static string[] GetVirtualFolderIdChain(string id)
        {
            XmlNode r_category = DataContext.CategoryDocument.DocumentElement.SelectSingleNode(@"category[@name='Virtual_Folders']");
            XmlNode r_folder = r_category.SelectSingleNode(@".//folder[@id='" + id + @"']");
            Stack<string> ids = new Stack<string>();
            if (r_folder != null)
            {
                ids.Push(r_folder.Attributes["id"].Value);
                for (XmlNode r_parent = r_folder.ParentNode; r_parent.LocalName == "folder"; r_parent = r_parent.ParentNode)
                    ids.Push(r_parent.Attributes["id"].Value);
            }
            return ids.ToArray();
        }

        #endregion // Virtual Folder Paths

        #region Xml Writing

        /// <summary>
        /// Writes only the document element and its subtree. The declaration and any nodes outside
        /// the root element are left out.
        /// </summary>
        public static void WriteDocument(XmlDocument doc, XmlWriter writer, bool keepFormatting)
        {
            WriteNode(doc.DocumentElement, writer, keepFormatting);
        }

        /// <summary>
        /// Copies an element with its prefix, namespace and attributes, then its children. Text and
        /// CDATA are always written. Comments and plain whitespace are written only when
        /// keepFormatting is true. Child elements recurse, and every other node type, such as
        /// processing instructions or significant whitespace, is dropped.
        /// </summary>
        public static void WriteNode(XmlNode n, XmlWriter writer, bool keepFormatting)
        {
            writer.WriteStartElement(n.Prefix, n.LocalName, n.NamespaceURI);
            foreach (XmlAttribute a in n.Attributes)
            {
                writer.WriteStartAttribute(a.Prefix, a.LocalName, a.NamespaceURI);
                writer.WriteString(a.Value);
                writer.WriteEndAttribute();
            }
            foreach (XmlNode d in n.ChildNodes)
            {
                if (d.NodeType == XmlNodeType.Text)
                    writer.WriteString(d.InnerText);
                else if (d.NodeType == XmlNodeType.CDATA)
                    writer.WriteCData(d.InnerText);
                else if (keepFormatting && d.NodeType == XmlNodeType.Comment)
                    writer.WriteComment(d.InnerText);
                else if (keepFormatting && d.NodeType == XmlNodeType.Whitespace)
                    writer.WriteWhitespace(d.InnerText);
                else if (d.NodeType == XmlNodeType.Element)
                    WriteNode(d, writer, keepFormatting);
            }
            writer.WriteEndElement();
        }

        #endregion // Xml Writing

        #region Folder Filter Files

        /// <summary>
        /// Loads per-folder records from path\.vfsdb\fileName into records and returns false when
        /// the file or folder is missing. Each usable line is name|id|ticks|changed, with an
        /// optional fifth visited field. For example "a.txt|x|123|False|True" gives Visited true.
        /// With only four fields, Visited stays false and NeedsUpgrade is set.
        /// </summary>
        internal static bool LoadFolderFilterFile(string path, string fileName, Dictionary<string, FileEntryDataProvider.FileIdRecord> records)
        {
            if (!Directory.Exists(path + "\\.vfsdb") || !File.Exists(path + "\\.vfsdb\\" + fileName))
                return false;
            StreamReader reader = new StreamReader(path + "\\.vfsdb\\" + fileName);
            string line = reader.ReadLine();
            while (line != null)
            {
                // Empty lines and lines starting with '#' are skipped, and so are lines with fewer
                // than four fields.
                if (!string.IsNullOrEmpty(line) && !line.StartsWith("#"))
                {
                    string[] parts = line.Split('|');
                    if (parts.Length >= 4)
                    {
                        FileEntryDataProvider.FileIdRecord record = new FileEntryDataProvider.FileIdRecord();
                        record.name = parts[0].Trim();
                        record.id = parts[1].Trim();
                        // A ticks or boolean field that does not parse throws, leaving the records
                        // read so far in the dictionary.
                        record.LastWriteTicks = long.Parse(parts[2].Trim());
                        record.Changed = bool.Parse(parts[3].Trim());
                        record.Visited = false;
                        // Only exactly five fields count as the full format. A line with more than
                        // five is handled like a four-field one.
                        if (parts.Length == 5)
                            record.Visited = bool.Parse(parts[4].Trim());
                        else
                            record.NeedsUpgrade = true;
                        // Dictionary.Add throws on a second line with the same name.
                        records.Add(record.name, record);
                    }
                }
                line = reader.ReadLine();
            }
            reader.Close();
            return true;
        }

        internal static void SaveFolderFilterFile(string path, string fileName, Dictionary<string, FileEntryDataProvider.FileIdRecord> records)
        {
            // Saves without forcing, so the file is written only when the records call for it.
            SaveFolderFilterFile(path, fileName, records, false);
        }

        /// <summary>
        /// Writes every record as five fields, name|id|ticks|changed|visited, which is the format
        /// the loader reads fully. It writes only when a record is unvisited, changed or needs
        /// upgrading, or when force is set. A freshly loaded four-field file is always rewritten,
        /// because each of its records has NeedsUpgrade set.
        /// </summary>
        internal static void SaveFolderFilterFile(string path, string fileName, Dictionary<string, FileEntryDataProvider.FileIdRecord> records, bool force)
        {
            bool hasUnvisited = records.Where(d => !d.Value.Visited).Select(d => d.Key).Count() > 0;
            bool hasChanges = records.Where(d => d.Value.Changed || d.Value.NeedsUpgrade).Select(d => d.Key).Count() > 0;
            if (hasChanges || hasUnvisited || force)
            {
                try
                {
                    if (!Directory.Exists(path + "\\.vfsdb"))
                    {
                        // The .vfsdb folder is created with the Hidden attribute added to whatever
                        // attributes it already has.
                        Directory.CreateDirectory(path + "\\.vfsdb");
                        DirectoryInfo dirInfo = new DirectoryInfo(path + "\\.vfsdb");
                        dirInfo.Attributes |= FileAttributes.Hidden;
                    }
                    StreamWriter writer = new StreamWriter(path + "\\.vfsdb\\" + fileName);
                    foreach (KeyValuePair<string, FileEntryDataProvider.FileIdRecord> kvp in records)
                    {
                        // Booleans come out as "True" or "False", which bool.Parse in the loader
                        // accepts. NeedsUpgrade is not written, so after a reload of this
                        // five-field line it stays unset.
                        string line = kvp.Key + "|" + kvp.Value.id + "|" + kvp.Value.LastWriteTicks + "|" + kvp.Value.Changed + "|" + kvp.Value.Visited;
                        writer.WriteLine(line);
                    }
                    writer.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion // Folder Filter Files

    }
}
