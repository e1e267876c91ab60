/*
 * Hosts one email browsing window built on ShellBrowser, filtered to .eml files under a root
 * folder and optional subfolders. Open creates and configures the window on its first call, then
 * runs a show-or-restore step on the window's dispatcher thread. Exit sends the close to that same
 * thread, and IsOpen tracks whether an open is in progress.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using ShellCommand = GarreLix.FileSystem.VShell.ShellCommand;
using Galrilix.Network.Emails.Properties;

namespace Galrilix.Network.Emails.ViewModels {
    /// <summary>
    /// Returning null from InitializeLifetimeService gives a remoting proxy to this object no lease
    /// timeout.
    /// </summary>
    public class EmailFileBrowser : MarshalByRefObject {
        public bool IsOpen = false;
        public override object InitializeLifetimeService() {
            return null;
        }
        GarreLix.FileSystem.VShell.ShellBrowser _shell = null;
        public EmailFileBrowser() {
        }

        public void Exit() {
            // Nothing happens before the first Open; otherwise Closex runs directly on the
            // window's thread or through a synchronous Dispatcher.Invoke.
            if (_shell != null)
                if (_shell.Dispatcher.CheckAccess())
                    _shell.Closex();
                else
                    _shell.Dispatcher.Invoke(new Action(() => {
                        _shell.Closex();
                    }));
        }


        public void Open(string folder, string[] altdirs, Func<bool> CanActivate, Action<bool> SetBusy, Action OnCompleted) {
            try {
                bool first = _shell == null;
                IsOpen = true;
                // OnCompleted and the SetBusy used by EditDone are captured only on this first
                // call; later calls reuse the window.
                if (_shell == null) {
                    // Keeps the text up to and including the first backslash, e.g. "C:\Mail\Inbox"
                    // gives "C:\"; with no backslash IndexOf returns -1 and the result is empty.
                    string drive = folder.Substring(0, folder.IndexOf('\\') + 1);
                    _shell = new GarreLix.FileSystem.VShell.ShellBrowser();
                    _shell.DISPLAYTYPECONTROLSIN = Resources.Messages;
                    _shell.ROOTDIR = folder;
                    _shell.DBSQLWHR = "FileExt == \".eml\"";
                    _shell.SQLGLOBALNEStepLvl = true;
                    _shell.WINDOWTITLE = Settings.Default.tskwintitle;
                    _shell.MAXLEVELS = true;
                    _shell.MULTIITEMSELECT = false;
                    _shell.WINDOWSTATE = 1;
                    _shell.INITWDTH = 120;
                    _shell.INITHGHT = 670;
                    _shell.SHUTPATH = drive;
                    _shell.closefinal = () => { IsOpen = false; OnCompleted(); };
                    ShellCommand it = new ShellCommand();
                    it.ESTLevel = 7;
                    it.ExpandMirror = false;
                    _shell.SetPrerequisiteFileCond(ShellOperation.connectionstringId, it);
                    var folders = new List<string>();
                    folders.Add(folder);
                    // Each non-empty alternate directory is joined under the root with one
                    // separator, e.g. "C:\Mail\" and "\Sent" give "C:\Mail\Sent".
                    foreach (var altdir in altdirs) {
                        if (!string.IsNullOrEmpty(altdir))
                            folders.Add(folder.TrimEnd('\\') + "\\" + altdir.TrimStart('\\'));
                    }
                    _shell.USERLEVEL0ITEMS = new ShellCommandSpec[] {
                            new ShellCommandSpec(ShellOperation.stringval, null),
                            new ShellCommandSpec(ShellOperation.connectionstringId, new ShellPathArgs(folders.ToArray())),
                        };
                    _shell.EditDone = () => {
                        SetBusy(true);
                        CommandManager.InvalidateRequerySuggested();
                    };
                }
                System.Windows.Threading.Dispatcher dp = _shell.Dispatcher;
                var model = new Action(() => {
                    if (CanActivate()) {
                        _shell.Show();
                        _shell.Focus();
                        _shell.ClearGridLayout = false;
                        SetBusy(false);

                        // On the first call the window was just created on this thread, so the
                        // action runs inline and Dispatcher.Run blocks Open in a message loop
                        // until that dispatcher shuts down; only then is IsOpen cleared below.
                        if (first)
                            System.Windows.Threading.Dispatcher.Run();

                    } else if (_shell.WindowState == System.Windows.WindowState.Minimized) {
                        _shell.WindowState = System.Windows.WindowState.Normal;
                        _shell.BringIntoView();
                    } else
                        _shell.Focus();
                    IsOpen = false;
                });
                // Invoke is synchronous, so Open returns only after the show step has finished.
                if (!dp.CheckAccess())
                    dp.Invoke(model);
                else
                    model();
            }
            catch (Exception ee) {
                // Collects type, message, source and stack trace for the exception and each inner
                // exception into one message box.
                string ss = "";
                Exception e = ee;
                while (e != null) {
                    ss += e.GetType().FullName + "\r\n";
                    ss += e.Message + "\r\n";
                    ss += e.Source + "\r\n";
                    ss += e.StackTrace + "\r\n";
                    e = e.InnerException;
                }
                System.Windows.MessageBox.Show(ss);
            }
        }

        void btnClose_Click(object sender, RoutedEventArgs e) {
            IsOpen = false;
            _shell.Close();
        }
    }
}
