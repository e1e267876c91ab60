/*
 * Shows and edits the application registrations under a data-source node of the shell tree. When
 * the DataContext becomes such a VShellNode, the control expands it and finds its one
 * DataApplicationRegistrations child. It then binds that child's nodes to ItemsListView, or shows
 * an empty-state button when there are none. The add, remove and filter commands share one
 * write-permission check, which caches its result and sets __NeedsElevation; when that flag is
 * set, each command offers an elevated restart instead of acting. Edits go through
 * RegistryDataStore, after which the node is reset or the list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Resources;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;
using GarreLix.FileSystem.VShell.Dialogs;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;
// The data source's record is the application file looked up with the applications registered for it
// (LookupResult), a registration's record the application entry (AppEntry): the records RegistryDataStore's
// registration members (DataProviderStore.RegisterApplication, SetApplicationExtensions) take.
using AppDataRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.LookupResult;
using DataSourceRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry;
// The accessor (FileSystemContextBase.CurrAccessor) is a DomainEntity record.
using AccessorRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.DomainEntity;
// The node tag (Models), where the data layer has a record of the name too.
using FileNode = GarreLix.FileSystem.VShell.Models.FileNode;
// A node's source item (MySource) is its INodeItem.
using ItemSource = GarreLix.FileSystem.VShell.Models.INodeItem;

namespace GarreLix.FileSystem.VShell.Controls
{
    public partial class DataAppRegistration : UserControl
    {
        /// <summary>
        /// Backed by m_CurrMachName; UIHandleCmdBrowseFilters seeds the extensions input dialog
        /// from this value.
        /// </summary>
        public string ExtensionText
        {
            get { return m_CurrMachName; }
            set { m_CurrMachName = value; }
        }
        /// <summary>
        /// Null when the DataContext is not a VShellNode; the members below read it as a
        /// VShellNode.
        /// </summary>
        private VShellNode DataSource { get { return this.DataContext as VShellNode; } }
        /// <summary>
        /// Only for a DataSource node: unwraps MySource as a FileNode and returns its MyObject as
        /// the looked-up record, or null for any other node kind. The add and remove handlers pass
        /// it to RegistryDataStore.
        /// </summary>
        private AppDataRecord currDataSource { get { return this.DataSource.MyObjectType == NodeKind.DataSource ? ((FileNode)(this.DataSource.MySource as ItemSource)).MyObject as AppDataRecord : null; } }

        /// <summary>
        /// Recomputed on every read, so each CanExecute query also rewrites __NeedsElevation as a
        /// side effect. It returns true when the user can write directly. It also returns true when
        /// the OS major version is above 5 and the accessor is an administrator who is not
        /// elevated; that case sets the flag so the Executed handlers prompt for a restart instead
        /// of writing.
        /// </summary>
        private bool __UserCanRWFiltersConfigFile
        {
            get
            {
                // With no current accessor nothing counts as writable.
                if (FileSystemContextBase.CurrAccessor == null)
                    return false;

                bool canWrite = __CurrUserHasWriteRights;
                // Cleared before the branches so only the administrator-but-not-elevated branch
                // leaves it true.
                __NeedsElevation = false;
                if (canWrite)
                    return true;
                else if (!(Environment.OSVersion.Version.Major > 5))
                    return false;
                else if (FileSystemContextBase.CurrAccessor.IsElevated != true && FileSystemContextBase.CurrAccessor.IsAdministrator == true)
                {
                    // Writing is reported as possible, but only after an elevated restart.
                    __NeedsElevation = true;
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Resolved once and cached in __CurrUserRights_UserLevel; later reads return the cached
        /// answer even if the ACL changes. If ApplcationSettings.config exists, that file's ACL
        /// decides; otherwise the directory's ACL decides.
        /// </summary>
        private bool __CurrUserHasWriteRights
        {
            get
            {
                if (!__CurrUserRights_UserLevel.HasValue)
                {
                    // Relative path, so it resolves against the process's current directory, not
                    // the executable's folder.
                    FileInfo f = new FileInfo("ApplcationSettings.config");
                    WindowsIdentity localIdentity = WindowsIdentity.GetCurrent();
                    if (f.Exists)
                    {
                        FileSecurity fsecurity = f.GetAccessControl();
                        AuthorizationRuleCollection collection = fsecurity.GetAccessRules(true, true, typeof(SecurityIdentifier));
                        // A lone rule whose rights equal (FileSystemRights)(-1), a value with
                        // every bit set, counts as writable without comparing identities.
                        if (collection.Count == 1 && ((FileSystemAccessRule)collection[0]).FileSystemRights == (FileSystemRights)(-1))
                            __CurrUserRights_UserLevel = true;
                        else
                        {
                            // Rules are examined only when IdentityProviders yields an identifier
                            // for the accessor; without one the user is treated as unable to
                            // write.
                            SecurityIdentifier trustedGroupID = IdentityProviders.GetSecurityIdentiferByGroupName(FileSystemContextBase.CurrAccessor as AccessorRecord);
                            if (trustedGroupID != null)
                            {
                                // Each rule whose identity is the current user or the token owner
                                // overwrites the result, so the last such rule in collection order
                                // decides. For example, a Write rule followed by a read-only rule
                                // for the same SID yields false.
                                foreach (FileSystemAccessRule rule in collection)
                                {
                                    if (((rule.IdentityReference as SecurityIdentifier).Equals(localIdentity.User) || (rule.IdentityReference as SecurityIdentifier).Equals(localIdentity.Owner)))
                                    {
                                        if ((rule.FileSystemRights & FileSystemRights.Write) == FileSystemRights.Write || (rule.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData)
                                            __CurrUserRights_UserLevel = true;
                                        else
                                            __CurrUserRights_UserLevel = false;
                                    }
                                }

                                // No matching rule leaves the value null; setting false here keeps
                                // the final .Value read from throwing.
                                if (__CurrUserRights_UserLevel == null)
                                    __CurrUserRights_UserLevel = false;
                            }
                            else
                                __CurrUserRights_UserLevel = false;
                        }
                    }
                    else
                    {
                        // The directory path checks the working directory itself, and here
                        // CreateFiles also counts as write access alongside Write and WriteData.
                        DirectoryInfo d = new DirectoryInfo(".\\");
                        DirectorySecurity directoryAccessControl = d.GetAccessControl();
                        AuthorizationRuleCollection collection = directoryAccessControl.GetAccessRules(true, true, typeof(SecurityIdentifier));
                        if (collection.Count == 1 && ((FileSystemAccessRule)collection[0]).FileSystemRights == (FileSystemRights)(-1))
                            __CurrUserRights_UserLevel = true;
                        else
                        {
                            // As with the file, the last matching user or owner rule wins, and the
                            // group-identifier lookup is not made on this path.
                            foreach (FileSystemAccessRule rule in collection)
                            {
                                if (((rule.IdentityReference as SecurityIdentifier).Equals(localIdentity.User) || (rule.IdentityReference as SecurityIdentifier).Equals(localIdentity.Owner)))
                                {
                                    if ((rule.FileSystemRights & FileSystemRights.Write) == FileSystemRights.Write || (rule.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData || (rule.FileSystemRights & FileSystemRights.CreateFiles) == FileSystemRights.CreateFiles)
                                        __CurrUserRights_UserLevel = true;
                                    else
                                        __CurrUserRights_UserLevel = false;
                                }
                            }
                        }

                        if (__CurrUserRights_UserLevel == null)
                            __CurrUserRights_UserLevel = false;
                    }

                }

                return __CurrUserRights_UserLevel.Value;
            }
        }

        private String m_CurrMachName = null;
        /// <summary>
        /// Written only while reading __UserCanRWFiltersConfigFile, so the Executed handlers see
        /// the value left by the latest CanExecute query.
        /// </summary>
        private bool __NeedsElevation = false;
        /// <summary>
        /// Null until __CurrUserHasWriteRights first computes it; nothing in this class resets it
        /// afterwards.
        /// </summary>
        private bool? __CurrUserRights_UserLevel = null;

        public DataAppRegistration()
        {
            InitializeComponent();
        }

        //Events and actions
        #region DataAppRegistration

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only data-source nodes have registrations to list; any other node, or a cleared
            // context, empties the list instead.
            if (e.NewValue != null && this.DataSource.MyObjectType == NodeKind.DataSource)
            {
                refreshDataAppRegs();
            }
            else
                ItemsListView.ItemsSource = null;
        }

        /// <summary>
        /// Expands the node first, then searches AllNodes for its DataApplicationRegistrations
        /// node. SingleOrDefault throws if more than one such node exists.
        /// </summary>
        private void refreshDataAppRegs()
        {
            if (!this.DataSource.IsExpanded)
                this.DataSource.IsExpanded = true;

            DispatchedOperation dataAppRegsNode = (from d in this.DataSource.AllNodes
                                                   where d.MyObjectType == NodeKind.DataApplicationRegistrations
                                                   select d).SingleOrDefault() as DispatchedOperation;
            // When the registrations node is not selected, the worker runs in the callback handed
            // to BringIntoView with this control's Dispatcher; otherwise it runs at once.
            if (!dataAppRegsNode.IsSelected)
            {
                dataAppRegsNode.BringIntoView(this.Dispatcher, (ar) =>
                {
                    refreshDataAppRegsWorker(dataAppRegsNode);
                });
            }
            else
            {
                refreshDataAppRegsWorker(dataAppRegsNode);
            }
        }

        /// <summary>
        /// Switches between the list plus Register button and the empty-state button. Each
        /// registration node gets the data-source node's Thumbnail before the list is bound.
        /// </summary>
        private void refreshDataAppRegsWorker(DispatchedOperation dataAppRegsNode)
        {
                if (dataAppRegsNode.ChildNodes.Count > 0)
                {
                    EmptyStateButton.Visibility = Visibility.Collapsed;
                    RegisterButton.Visibility = Visibility.Visible;
                    ItemsListView.Visibility = Visibility.Visible;
                    foreach (VShellNode d in dataAppRegsNode.ChildNodes)
                        d.Thumbnail = this.DataSource.Thumbnail;

                    // Binds the node's own ChildNodes collection rather than a copy.
                    ItemsListView.ItemsSource = dataAppRegsNode.ChildNodes;
                }
                else
                {
                    EmptyStateButton.Visibility = Visibility.Visible;
                    RegisterButton.Visibility = Visibility.Collapsed;
                    ItemsListView.Visibility = Visibility.Collapsed;
                    ItemsListView.ItemsSource = null;
                }
        }

        /// <summary>
        /// Adds a registration with an empty name for the current data source, resets the node for
        /// the DataApplicationRegistrations kind, then clears and rebuilds the list. When elevation
        /// is needed, nothing is written and the restart prompt is shown instead.
        /// </summary>
        private void __ExecutedAddNewItem(object sender, ExecutedRoutedEventArgs e)
        {
            if (!__NeedsElevation)
            {
                RegistryDataStore.AddNewDataAppReg(currDataSource, "", null, null);
                this.DataSource.Reset(true, null, false, new NodeKind[] { NodeKind.DataApplicationRegistrations }, false);
                ItemsListView.ItemsSource = null;
                refreshDataAppRegs();
                // Without an active dialog, only this control is refreshed.
                if (VirtualShellManager.ActiveDialog != null)
                    VirtualShellManager.ActiveDialog.RaiseMainReloadTreeViewEvent();
            }
            else
                __RequestChangeUserLevel();
        }

        private void __CanExecuteAddNewItem(object sender, CanExecuteRoutedEventArgs e)
        {
            // Reading the property here also refreshes __NeedsElevation, which
            // __ExecutedAddNewItem then checks.
            e.CanExecute = __UserCanRWFiltersConfigFile;
        }

        /// <summary>
        /// Same refresh sequence as adding, but deletes through DeleteDataAppReg, passing the
        /// current data-source record rather than a selected list item.
        /// </summary>
        private void __ExecutedRemoveItem(object sender, ExecutedRoutedEventArgs e)
        {
            if (__NeedsElevation)
            {
                __RequestChangeUserLevel();
                return;
            }
            RegistryDataStore.DeleteDataAppReg(currDataSource);
            this.DataSource.Reset(true, null, false, new NodeKind[] { NodeKind.DataApplicationRegistrations }, false);
            ItemsListView.ItemsSource = null;
            refreshDataAppRegs();
            if (VirtualShellManager.ActiveDialog != null)
                VirtualShellManager.ActiveDialog.RaiseMainReloadTreeViewEvent();
        }

        private void __CanExecuteRemoveItem(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = __UserCanRWFiltersConfigFile;
        }

        /// <summary>
        /// Opens FileExtensionsInput prefilled from ExtensionText, 400 units left of the parent
        /// window's right edge. On confirmation, the entered extensions are merged into one segment
        /// of the first registration's Extentions string.
        /// </summary>
        private void UIHandleCmdBrowseFilters(object sender, ExecutedRoutedEventArgs e)
        {
            if (!__NeedsElevation)
            {
                Window parDialog = Window.GetWindow(this);
                FileExtensionsInput d = new FileExtensionsInput(parDialog);
                d.ExtensionsText = ExtensionText;
                d.Left = parDialog.Left + parDialog.Width - 400;
                d.Top = 250;
                if (d.ShowDialog() == true)
                {
                    DispatchedOperation ds = (from dd in this.DataSource.AllNodes
                                              where dd.MyObjectType == NodeKind.DataApplicationRegistrations
                                              select dd).SingleOrDefault() as DispatchedOperation;
                    // Only the first child registration is edited, and its source is read as an
                    // AppSettingsRecord.
                    AppSettingsRecord tn = ds.ChildNodes[0].MySource as AppSettingsRecord;
                    // Extentions holds three '|'-separated segments in fixed order: default (index
                    // 0), audio (1) and video (2). The policyKey passed to UpdateDataAppRegPolicy
                    // must match the same index.
                    String[] segments = tn.Extentions.Split("|".ToArray());
                    // The policy key and segment index are chosen by matching the option's Text
                    // against the localized filter names.
                    FileTypeOption option = e.Parameter as FileTypeOption;
                    String policyKey = "";
                    int segmentIndex = -1;
                    if (option.Text == Properties.Resources._FilterName_Default)
                    {
                        policyKey = "default";
                        segmentIndex = 0;
                    }
                    else if (option.Text == Properties.Resources._FilterName_Audio)
                    {
                        policyKey = "audio";
                        segmentIndex = 1;
                    }
                    else if (option.Text == Properties.Resources._FilterName_Video)
                    {
                        policyKey = "video";
                        segmentIndex = 2;
                    }

                    // Existing and new extensions are lowercased and added in order, skipping
                    // duplicates; for example, segment "mp3 WAV" plus input wav and Ogg gives mp3,
                    // wav, ogg.
                    List<string> allVals = new List<string>();
                    foreach (string s in segments[segmentIndex].Split(" \t,;".ToCharArray()))
                    {
                        if (!allVals.Contains(s.ToLower()))
                            allVals.Add(s.ToLower());
                    }
                    foreach (string s in d.ExtensionList)
                    {
                        if (!allVals.Contains(s.ToLower()))
                            allVals.Add(s.ToLower());
                    }
                    String newPolicyVal = "";
                    // Entries are sorted, blanks are dropped, and each is followed by a space, so
                    // the example becomes "mp3 ogg wav ".
                    foreach (String s in allVals.OrderBy(v => v).Where(v => v.TrimEnd() != ""))
                        newPolicyVal += s + " ";

                    segments[segmentIndex] = newPolicyVal;
                    // Needs at least three segments and writes back exactly three.
                    tn.Extentions = segments[0] + "|" + segments[1] + "|" + segments[2];
                    // The in-memory Extentions change is persisted by passing the record together
                    // with the key of the edited segment.
                    RegistryDataStore.UpdateDataAppRegPolicy(tn.MyObject as DataSourceRecord, policyKey);
                    ItemsListView.ItemsSource = null;
                    refreshDataAppRegs();
                    (new InfoDisplayDialog(VirtualShellManager.OwnerWindow)
                    {
                        AnchorRight = VirtualShellManager.OwnerWindow.ActualWidth - 20,
                        Message = Properties.Resources._FilterValue_RulesUpdatedMsg
                    }).Show();
                }
            }
            else
                __RequestChangeUserLevel();
        }

        private void UICanExecuteCmdBrowseFilters(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = __UserCanRWFiltersConfigFile;
        }

        /// <summary>
        /// Removes one extension: the RegistrationArgs parameter's FileType picks the segment and
        /// its Name is the extension to drop.
        /// </summary>
        private void UIHandleCmdRemoveFilters(object sender, ExecutedRoutedEventArgs e)
        {
            if (!__NeedsElevation)
            {
                DispatchedOperation dm = (from d in this.DataSource.AllNodes
                                          where d.MyObjectType == NodeKind.DataApplicationRegistrations
                                          select d).SingleOrDefault() as DispatchedOperation;
                AppSettingsRecord dn = dm.ChildNodes[0].MySource as AppSettingsRecord;
                String[] segments = dn.Extentions.Split("|".ToArray());
                RegistrationArgs registration = e.Parameter as RegistrationArgs;
                FileTypeOption ft = registration.FileType;
                String policyKey = "";
                int segmentIndex = -1;
                if (ft.Text == Properties.Resources._FilterName_Default)
                {
                    policyKey = "default";
                    segmentIndex = 0;
                }
                else if (ft.Text == Properties.Resources._FilterName_Audio)
                {
                    policyKey = "audio";
                    segmentIndex = 1;
                }
                else if (ft.Text == Properties.Resources._FilterName_Video)
                {
                    policyKey = "video";
                    segmentIndex = 2;
                }

                // For example, segment "mp3 ogg wav " with Name "OGG" splits into mp3, ogg, wav
                // and a trailing empty entry. Ogg is dropped, the blank is filtered below, and the
                // result is "mp3 wav ".
                String[] allExt = segments[segmentIndex].Split(" \t,;".ToArray());
                List<string> allVals = new List<string>();
                foreach (string s in allExt)
                {
                    // The extension named by registration.Name is dropped by case-insensitive comparison.
                    // The remaining entries are lowercased, deduplicated, sorted and joined with
                    // trailing spaces.
                    if (!allVals.Contains(s.ToLower()) && s.ToLower() != registration.Name.ToLower())
                        allVals.Add(s.ToLower());
                }
                String newPolicyVal = "";
                foreach (String s in allVals.OrderBy(d => d).Where(d => d.TrimEnd() != ""))
                    newPolicyVal += s + " ";

                segments[segmentIndex] = newPolicyVal;
                dn.Extentions = segments[0] + "|" + segments[1] + "|" + segments[2];
                RegistryDataStore.UpdateDataAppRegPolicy(dn.MyObject as DataSourceRecord, policyKey);
                ItemsListView.ItemsSource = null;
                refreshDataAppRegs();
                (new InfoDisplayDialog(VirtualShellManager.OwnerWindow)
                {
                    AnchorRight = VirtualShellManager.OwnerWindow.ActualWidth - 20,
                    Message = Properties.Resources._FilterValue_RulesUpdatedMsg
                }).Show();
            }
            else
                __RequestChangeUserLevel();
        }

        private void UICanExecuteCmdRemoveFilters(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = __UserCanRWFiltersConfigFile;
        }

        /// <summary>
        /// Asks the user, and on Yes starts the entry assembly as a .exe through the shell with the
        /// runas verb. After a successful start it closes the main window, or this control's window
        /// when there is none.
        /// </summary>
        private void __RequestChangeUserLevel()
        {
            MessageBoxResult mr = MessageBox.Show(Properties.Resources._Request_ChangeUserLevel, Properties.Resources._Request_ChangeUserLevelTitle, MessageBoxButton.YesNo);
            if (mr == MessageBoxResult.Yes)
            {
                String an = Assembly.GetEntryAssembly().FullName;
                // The text before the first comma of FullName is the simple name, to which .exe is
                // appended; the path stays relative to the current directory.
                an = an.Substring(0, an.IndexOf(',')).Trim() + ".exe";
                ProcessStartInfo psi = new ProcessStartInfo(an);
                psi.UseShellExecute = true;
                psi.Verb = "runas";
                try
                {
                    Process.Start(psi);
                    // Reached only when Process.Start did not throw; a declined elevation prompt
                    // surfaces as a Win32Exception, whose message is shown while the window stays
                    // open.
                    if (Application.Current != null && Application.Current.MainWindow != null)
                    {
                        Application.Current.MainWindow.Close();
                    }
                    else
                    {
                        Window w = Window.GetWindow(this);
                        if (w != null)
                            w.Close();
                    }
                }
                catch (Win32Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
        }

        #endregion
    }
}
