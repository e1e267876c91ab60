/*
 * Launches the program at the bound node's FullName with command-line parameters taken from the
 * shared AppRunContext. It runs the program either elevated through the shell "runas" verb or as a
 * chosen domain user whose password is asked for in a dialog. The domain list is filled the first
 * time the credentials expander opens. LoadUsers then opens a PrincipalContext on a background
 * delegate and lists that domain's users back on the UI thread. The run-as-admin checkbox and the
 * domain combo both clear the user selection, and _cbIndex remembers the user while admin is
 * checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using GarreLix.FileSystem.VShell.OSAPI;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// Interaction logic for ApplicationLauncher.xaml
    /// </summary>
    public partial class ApplicationLauncher : UserControl
    {
        /// <summary>
        /// The node being launched; the "as" cast yields null when DataContext is not a VShellNode.
        /// </summary>
        private Models.VShellNode ALContext
        {
            get { return this.DataContext as Models.VShellNode; }
        }
        /// <summary>
        /// Written by the background delegate in LoadUsers, then read and disposed on the UI thread
        /// in its callback.
        /// </summary>
        private PrincipalContext _princ = null;
        /// <summary>
        /// User index saved while run-as-admin is checked; -1 means nothing saved.
        /// </summary>
        private int _cbIndex = -1;

        public ApplicationLauncher()
        {
            InitializeComponent();
            
            // Only mainGrid binds to the static AppRunContext, so the control's own DataContext
            // stays the launched node.
            this.mainGrid.DataContext = FileSystemContextBase.AppRunContext;
        }

        private void _Loaded(object sender, RoutedEventArgs e)
        {
            // The admin row is shown at height 22 only when the extended shell is usable;
            // otherwise it collapses to 0 and the checkbox is disabled so it cannot be ticked.
            if (VirtualShellManager.CanUseExtendedShell)
                AdminOptionsRow.Height = new GridLength(22);   //restore row height.
            else
            {
                AdminOptionsRow.Height = new GridLength(0);
                RunAsAdminCheckBox.IsEnabled = false;
            }
        }

        private void btnLaunch_Click(object sender, RoutedEventArgs e)
        {
            ProcessStartInfo psf = new ProcessStartInfo(ALContext.FullName);
            psf.Arguments = FileSystemContextBase.AppRunContext.CommandLineParams;
            psf.WorkingDirectory = FileSystemContextBase.AppDomainPath;

            // IsChecked is a bool?, so an indeterminate (null) state counts as unchecked here.
            if (RunAsAdminCheckBox.IsChecked.HasValue && RunAsAdminCheckBox.IsChecked.Value)
            {
                //run with administrative privilege...
                psf.UseShellExecute = true;
                // The "runas" verb needs UseShellExecute true, while the credential branch below
                // must keep it false for UserName and Password to apply.
                psf.Verb = "runas";
            }
            else
            {
                //run with provided credential...
                psf.UseShellExecute = false;
                
                // With no user selected (-1) or the default placeholder chosen, the program starts
                // as the current user with no credentials set.
                if (UserComboBox.SelectedIndex != -1)
                {
                    if ((string)UserComboBox.SelectedItem != VirtualShellManager.Placeholders.DefaultUserName)
                    {
                        psf.UserName = UserComboBox.SelectedItem as string;

                        // With no domain selected, this falls back to the machine name, the same
                        // entry _expExpanded adds when no domains are found.
                        psf.Domain = DomainComboBox.SelectedItem == null ? Environment.MachineName : (DomainComboBox.SelectedItem as Models.LANDomain).Name;

                        //ok, get password from user.
                        Dialogs.CredentialsDialog pdlg = new Dialogs.CredentialsDialog();
                        pdlg.UserName = UserComboBox.SelectedItem as string;
                        pdlg.pwdEdit.IsReadOnly = false;

                        bool? dlgResult = pdlg.ShowDialog();
                        // A cancelled or closed dialog (false or null) returns before the try, so
                        // nothing starts and e.Handled is left unset.
                        if (dlgResult != true) return;

                        // ProcessStartInfo.Password takes a SecureString, so the dialog's password
                        // is copied in one char at a time.
                        psf.Password = new System.Security.SecureString();
                        foreach (char wChar in pdlg.Password)
                            psf.Password.AppendChar(wChar);
                    }
                }
            }

            // A Win32Exception is raised, for example, when the UAC prompt is declined or the
            // logon fails; both handlers just show the message.
            try
            {
                Process.Start(psf);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Marks the routed click handled so it does not bubble further.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Domains are enumerated only when the expander opens, and only once per shared
        /// AppRunContext thanks to IsAppRunContextLoaded.
        /// </summary>
        private void _expExpanded(object sender, RoutedEventArgs e)
        {
            if (DomainExpander.IsExpanded)
            {
                //expanding logon credentials expander, load domains...
                if (!FileSystemContextBase.AppRunContext.IsAppRunContextLoaded)
                {
                    List<DomainEnumerator.DomainInfo> wDomains =
                        DomainEnumerator.GetLANServersAndDomains(DomainEnumerator.DomainSource.DomainEnum);

                    foreach (DomainEnumerator.DomainInfo domain in wDomains)
                    {
                        Models.LANDomain ld = new Models.LANDomain();
                        ld.Name = domain.DomainName;
                        FileSystemContextBase.AppRunContext.LANDomains.Add(ld);
                    }

                    // If enumeration finds nothing, the local machine is added so the domain list
                    // is never empty after loading.
                    if (wDomains.Count == 0)
                    {
                        Models.LANDomain ld = new Models.LANDomain();
                        ld.Name = Environment.MachineName;
                        FileSystemContextBase.AppRunContext.LANDomains.Add(ld);
                    }

                    FileSystemContextBase.AppRunContext.IsAppRunContextLoaded = true;
                }
            }
        }

        /// <summary>
        /// Clears both the shared user list and the selected domain's list, and IsUsersLoaded stays
        /// false until the callback's finally block runs.
        /// </summary>
        private void LoadUsers(object sender, RoutedEventArgs e)
        {
            if (FileSystemContextBase.AppRunContext.SelectedDomain == null)
            {
                return;
            }

            Models.LANDomain wCurrentDomain = FileSystemContextBase.AppRunContext.SelectedDomain;
            FileSystemContextBase.AppRunContext.IsUsersLoaded = false;
            FileSystemContextBase.AppRunContext.UserNames.Clear();
            wCurrentDomain.UserNames.Clear();

            string domain = wCurrentDomain.Name;
                
            // Only the PrincipalContext construction runs off the UI thread; the user search
            // itself runs inside Dispatcher.Invoke.
            Action act = delegate()
                {
                    try
                    {
                        _princ = new PrincipalContext(ContextType.Domain, domain);
                    }
                    catch (Exception ex)
                    {
                        // If construction throws, _princ may still hold an earlier run's context;
                        // nulling it here makes the callback skip the search.
                        if (_princ != null)
                        {
                            _princ.Dispose();
                            _princ = null;
                        }
                        
                        MessageBox.Show(ex.Message);
                    }
                };

            this.Cursor = Cursors.Wait;   //wait...

            // The completion callback runs on a pool thread, so Dispatcher.Invoke marshals the
            // cursor and collection updates back to the UI thread.
            act.BeginInvoke(delegate(IAsyncResult ar)
                {
                    Dispatcher.Invoke(new Action(
                        delegate()
                        {
                            this.Cursor = Cursors.Arrow;    //arrow
                            try
                            {
                                if (_princ != null)
                                {
                                    Models.LANDomain d = FileSystemContextBase.AppRunContext.SelectedDomain;
                                    UserPrincipal u = new UserPrincipal(_princ);
                                    PrincipalSearcher searcher = new PrincipalSearcher(u);
                                    // A blank UserPrincipal used as the query filter matches every
                                    // user in the context, and each Name is added to both lists.
                                    PrincipalSearchResult<Principal> userList = searcher.FindAll();
                                    foreach (Principal up in userList)
                                    {
                                        d.UserNames.Add(up.Name);
                                        FileSystemContextBase.AppRunContext.UserNames.Add(up.Name);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                            finally
                            {
                                // Set even after a failure so that anything waiting on
                                // IsUsersLoaded is released; the field keeps the disposed context
                                // afterwards.
                                FileSystemContextBase.AppRunContext.IsUsersLoaded = true;
                                if (_princ != null)
                                    _princ.Dispose();
                            }
                        }));
                },
                null);
        }

        /// <summary>
        /// Checking admin saves the user index and clears it; unchecking restores it, e.g. index 2
        /// is saved, the combo goes to -1, then back to 2.
        /// </summary>
        private void cboPassword_Checked(object sender, RoutedEventArgs e)
        {
            if (RunAsAdminCheckBox.IsChecked.HasValue && RunAsAdminCheckBox.IsChecked.Value)
            {
                _cbIndex = UserComboBox.SelectedIndex;
                UserComboBox.SelectedIndex = -1;
            }
            else if (_cbIndex != -1)
            {
                UserComboBox.SelectedIndex = _cbIndex;
            }
        }

        /// <summary>
        /// User names belong to the previous domain, so the user selection is cleared whenever the
        /// domain changes.
        /// </summary>
        private void cbDomains_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UserComboBox.SelectedIndex = -1;
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
