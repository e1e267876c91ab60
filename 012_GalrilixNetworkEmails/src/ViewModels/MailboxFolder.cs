/*
 * Models a mailbox folder backed by a directory under the account's mailbox store, with its
 * messages kept as .eml files. Subfolders are found lazily: Children starts with a placeholder
 * entry, and the first expansion replaces it with one child for each subdirectory whose name does
 * not start with a dot. Selecting a folder makes it the account's InboxFolder and, in ViewMode 1,
 * starts LoadMessagesAsync. That method parses message headers on a background delegate, then on
 * the UI dispatcher fills PrimaryMessages, merges the results into SecondaryMessages and builds
 * paged views over both. TransferSelectedMessages deletes, moves or copies the files of the
 * selected messages and updates both lists and their pages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Galrilix.Network.Emails.Properties;
using NS.MVVM;

namespace Galrilix.Network.Emails.ViewModels
{
    public class MailboxFolder : ObservableViewModel
    {
        /// <summary>
        /// Directory name of this folder; FullPath joins the keys of this folder and its ancestors.
        /// </summary>
        string key = "";
        public string Key
        {
            get { return key; }
            set
            {
                if (key != value)
                    key = value;
            }
        }

        /// <summary>The account's Inbox; SyncMailbox and SendOutbox run on it.</summary>
        public bool IsInbox { get; set; }
        /// <summary>False for Sent: nothing is received into it.</summary>
        public bool IsReceiving { get; set; } = true;

        string name = "";
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        bool isExpanded = false;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                    return;

                isExpanded = value;
                RaisePropertyChanged("IsExpanded");
                // The first expansion triggers the directory scan that replaces the placeholder
                // child; later expansions reuse the scanned children.
                if (value)
                {
                    if (!subfoldersScanned)
                        ScanSubfolders();
                }
            }
        }

        bool isSelected = false;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                    return;

                isSelected = value;
                RaisePropertyChanged("IsSelected");
                // Runs only when the folder becomes selected. With ViewMode 1, the
                // messages are loaded as well.
                if (!value)
                    return;
                Account.InboxFolder = this;
                if (Account.ViewMode == 1)
                    LoadMessagesAsync();
            }
        }

        bool isCheckable = false;
        public bool IsCheckable
        {
            get { return isCheckable; }
            set
            {
                if (isCheckable == value)
                    return;

                isCheckable = value;
                RaisePropertyChanged("IsCheckable");
            }
        }

        bool isChecked = true;
        public bool IsChecked
        {
            // Reads false whenever the folder is not checkable; the stored value, true by default,
            // is kept and is returned again once IsCheckable is set.
            get { return IsCheckable ? isChecked : false; }
            set
            {
                if (isChecked == value)
                    return;

                isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        bool isEnabled = true;
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;

                isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        public string FullPath
        {
            get
            {
                // Walks up the Parent chain, adding each ancestor's Key in front with a backslash.
                // Example: a folder with Key Work under a root with Key Inbox gives Inbox\Work.
                string path = Key;
                for (MailboxFolder parent = this; parent.Parent != null; parent = parent.Parent)
                {
                    path = parent.Parent.Key + "\\" + path;
                }

                return path;
            }
        }

        /// <summary>
        /// Account and Parent are held as weak references; their getters return null when null was
        /// assigned or once the target is collected.
        /// </summary>
        System.WeakReference accountRef = null;
        public MailAccount Account
        {
            get { return accountRef == null ? null : accountRef.Target as MailAccount; }
            set { accountRef = value == null ? null : new System.WeakReference(value); }
        }

        System.WeakReference parentRef = null;
        public MailboxFolder Parent
        {
            get { return parentRef == null ? null : parentRef.Target as MailboxFolder; }
            set { parentRef = value == null ? null : new System.WeakReference(value); }
        }

        /// <summary>
        /// Public field behind Children; it stays null until Children is first read.
        /// </summary>
        public ObservableCollection<MailboxFolder> ChildFolderList = null;
        public ObservableCollection<MailboxFolder> Children
        {
            get
            {
                if (ChildFolderList == null)
                {
                    ChildFolderList = new ObservableCollection<MailboxFolder>();
                    ChildFolderList.Add(new MailboxFolder());	// dummy sub folder just so tree knows we have sub folders that we'll load later
                    // The handler is attached after the placeholder is added, so the placeholder
                    // never gets a Parent or an Account.
                    ChildFolderList.CollectionChanged += new NotifyCollectionChangedEventHandler(OnChildrenChanged);
                }

                return ChildFolderList;
            }
        }

        /// <summary>
        /// Only added items are handled: each one gets this folder as Parent and this folder's
        /// Account as it is at that moment.
        /// </summary>
        void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (MailboxFolder folder in e.NewItems)
                {
                    folder.Parent = this;
                    folder.Account = Account;
                }
            }
        }

        ObservableCollection<PopMessage> messages = new ObservableCollection<PopMessage>();
        public ObservableCollection<PopMessage> Messages
        {
            get { return messages; }
        }

        PagedViewModel secondaryPages = null;
        public PagedViewModel SecondaryPages
        {
            get { return secondaryPages; }
            set
            {
                if (secondaryPages == value)
                    return;
                secondaryPages = value;
                RaisePropertyChanged("SecondaryPages");
            }
        }

        /// <summary>
        /// Read by LoadMessagesAsync, which reuses an entry here when the FileId matches instead of
        /// parsing the file again, and adds new messages both here and to PrimaryMessages, so one
        /// PopMessage object can appear in both lists.
        /// </summary>
        ObservableCollection<PopMessage> secondaryMessages = new ObservableCollection<PopMessage>();
        public ObservableCollection<PopMessage> SecondaryMessages
        {
            get { return secondaryMessages; }
        }

        PagedViewModel primaryPages = null;
        public PagedViewModel PrimaryPages
        {
            get { return primaryPages; }
            set
            {
                if (primaryPages == value)
                    return;
                primaryPages = value;
                RaisePropertyChanged("PrimaryPages");
            }
        }

        /// <summary>
        /// Blocks a second LoadMessagesAsync while one is running and is the condition for
        /// TransferCommand.
        /// </summary>
        bool isLoading = false;
        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                if (isLoading == value)
                    return;
                isLoading = value;
            }
        }

        ObservableCollection<PopMessage> primaryMessages = new ObservableCollection<PopMessage>();
        public ObservableCollection<PopMessage> PrimaryMessages
        {
            get { return primaryMessages; }
        }

        /// <summary>
        /// Compares path[0] with the Key of each child and recurses on the rest of the list. It
        /// returns the folder at the end of the path, or null when the list is empty or a segment
        /// has no match. Example: [Work, Old] finds the child Work, then that child's child Old.
        /// Only children that are already loaded are searched.
        /// </summary>
        public MailboxFolder FindByPath(List<string> path)
        {
            MailboxFolder f = null;
            if (path.Count > 0)
            {
                foreach (MailboxFolder f2 in Children)
                {
                    if (f2.Key == path[0])
                    {
                        if (path.Count == 1)
                            return f2;
                        f = f2.FindByPath(path.Skip(1).ToList());
                        break;
                    }
                }
            }

            return f;
        }

        bool subfoldersScanned = false;
        public void ScanSubfolders()
        {
            if (subfoldersScanned == true)
                return;

            // Clearing removes the placeholder child before the real subfolders are added.
            Children.Clear();

            // The path is RootStorePath without leading backslashes, then MailboxDir without
            // surrounding backslashes, then FullPath, joined by backslashes; for example store
            // data, dir acct and FullPath Inbox give data\acct\Inbox.
            string dir = Account.Mailbox.RootStorePath.TrimStart('\\') + "\\" + Account.MailboxDir.Trim('\\') + "\\" + FullPath;
            string[] subdirs = Directory.GetDirectories(dir);
            foreach (string subdir in subdirs)
            {
                MailboxFolder f = new MailboxFolder();
                // The trailing backslash is trimmed so that the last segment is the directory
                // name, which serves as both Name and Key.
                string name = subdir.TrimEnd('\\');
                f.Name = name.Substring(name.LastIndexOf('\\') + 1);
                f.Key = f.Name;

                // Directories whose name starts with a dot are left out.
                if (f.Key.StartsWith("."))
                    continue;

                Children.Add(f);
            }

            // The flag is set only after the scan completes, so if GetDirectories throws, the next
            // expansion tries again.
            subfoldersScanned = true;
        }

        public void LoadMessagesAsync()
        {
            // Loads at most once per folder: after PrimaryPages exists, later calls return at
            // once, and IsLoading stops a second call while a load is still running.
            if (PrimaryPages != null)
                return;

            if (IsLoading == true)
                return;

            IsLoading = true;
            Account.IsBusy = true;

            PrimaryMessages.Clear();

            string dir = Account.Mailbox.RootStorePath.TrimStart('\\') + "\\" + Account.MailboxDir.Trim('\\') + "\\" + FullPath;

            Action<string> scan;
            // Filled by the scan delegate and read only in its completion callback, after the scan
            // has finished.
            List<PopMessage> results = new List<PopMessage>();
            Account.Mailbox.WaitCursor = Cursors.Wait;
            // Runs through the delegate's BeginInvoke, so it runs on a thread-pool thread; it
            // builds the results list, and the bound collections are changed later in the callback
            // on the UI thread.
            scan = (string folderPath) =>
            {
                DirectoryInfo dirInfo = new DirectoryInfo(folderPath);
                if (!dirInfo.Exists)
                    return;

                IEnumerable<FileInfo> files = dirInfo.EnumerateFiles("*.eml");
                foreach (FileInfo f in files)
                {
                    // The file name without directory and extension becomes the FileId; for
                    // example ...\abc.eml gives abc.
                    string fileName = f.FullName.Substring(f.FullName.LastIndexOf('\\') + 1);
                    fileName = fileName.Substring(0, fileName.LastIndexOf('.'));

                    // A message already in SecondaryMessages is reused instead of being parsed
                    // again, and a locked one is left out of this load.
                    PopMessage existing = SecondaryMessages.Where(d => d.FileId == fileName).SingleOrDefault();
                    if (existing != null)
                    {
                        if (existing.IsLocked)
                        {
                            Account.UiDispatcher.Invoke((Action)(() =>
                            {
                                existing.IsLocked = true;
                            }));
                            continue;
                        }
                        results.Add(existing);
                        continue;
                    }

                    using (StreamReader msg = new StreamReader(f.FullName))
                    {
                        string text = "";

                        // Only the header block is read: leading blank lines are skipped, then
                        // lines are collected up to the first blank line, each ending with CRLF.
                        string line = msg.ReadLine();
                        bool emptyFile = line == null;
                        if (!emptyFile)
                        {
                            while (line != null && line.Trim() == "")
                                line = msg.ReadLine();
                            while (line != null && line.Trim() != "")
                            {
                                text += line + "\r\n";
                                line = msg.ReadLine();
                            }
                        }

                        msg.Close();
                        // A file with no lines at all is deleted and does not appear in the list.
                        if (emptyFile)
                        {
                            f.Delete();
                            continue;
                        }

                        // The POP3 end-of-message terminator, CRLF dot CRLF, is appended before
                        // the header text is handed to the parser.
                        text += "\r\n.\r\n";
                        PopMessage message = MailClient.ParseMessage(text);
                        message.IsModified = false;
                        message.FileId = fileName;
                        message.OpenAction = Account.OpenMessage;
                        // Reply and forward hooks are attached only when the account has outgoing
                        // settings.
                        if (Account.OutgoingSettings != null)
                        {
                            message.ReplyAction = Account.OutgoingSettings.ExecuteReply;
                            message.ForwardAction = Account.OutgoingSettings.ExecuteForward;
                            message.CanReply = Account.OutgoingSettings.CanReply;
                            message.CanForward = Account.OutgoingSettings.CanForward;
                        }

                        Account.IndexRecipients(message);

                        results.Add(message);
                    }
                }
            };
            // The completion callback also runs off the UI thread, so every change to collections
            // and pages goes through the UI dispatcher's Invoke.
            scan.BeginInvoke(dir, (IAsyncResult ar) =>
            {
                Account.UiDispatcher.Invoke(new Action(() =>
                {
                    foreach (PopMessage m in results)
                    {
                        // Results are checked against SecondaryMessages again on the UI thread, so
                        // a message that is already there is shared rather than added a second
                        // time.
                        PopMessage shared = SecondaryMessages.Where(d => d.FileId == m.FileId).SingleOrDefault();
                        if (shared == null)
                        {
                            PrimaryMessages.Add(m);
                            SecondaryMessages.Add(m);
                            Account.IndexRecipients(m);
                        }
                        else
                            PrimaryMessages.Add(shared);
                    }

                    // New page models are built over both lists, and the first visible page of
                    // each is selected.
                    PrimaryPages = new PagedViewModel();
                    PrimaryPages.LoadMessages(primaryMessages);
                    PrimaryPages.VisibleItems[0].IsSelected = true;

                    SecondaryPages = new PagedViewModel();
                    SecondaryPages.LoadMessages(SecondaryMessages);
                    SecondaryPages.VisibleItems[0].IsSelected = true;

                    IsLoading = false;
                    Account.IsBusy = false;
                    // Requerying lets TransferCommand's CanExecute see that IsLoading is false
                    // again.
                    CommandManager.InvalidateRequerySuggested();
                    Account.Mailbox.WaitCursor = Cursors.Arrow;

                }), new object[0]);

            }, null);

        }

        /// <summary>
        /// Applies the account's TransferAction, compared against resource strings, to each
        /// selected message in PrimaryMessages. Resources.__508842377 deletes the .eml file,
        /// Resources.__233050902 moves it and Resources.__1304056769 copies it into a folder the
        /// user picks. Deleted and moved messages are removed from both lists and from the selected
        /// pages, and then the pages are reloaded.
        /// </summary>
        public void TransferSelectedMessages()
        {
            IsLoading = true;
            Account.StatusText = Resources.__132965260;

            // The selection is copied to a separate list first because the loop below removes
            // items from PrimaryMessages.
            List<PopMessage> msgs = new List<PopMessage>();
            foreach (PopMessage d in PrimaryMessages)
                if (d.IsSelected)
                    msgs.Add(d);

            // SelectedCount is set to the number of selected messages, and HighlightedCount starts
            // at 0 and rises by one for each processed message, so with 3 selected it ends at 3.
            PrimaryPages.SelectedCount = msgs.Count;
            PrimaryPages.HighlightedCount = 0;

            string dir = Account.Mailbox.RootStorePath.TrimStart('\\') + "\\" + Account.MailboxDir.Trim('\\') + "\\" + FullPath;

            string destFolder = "";
            // Move and copy need a destination; if the dialog is cancelled, IsLoading is cleared
            // and no file is touched.
            if (Account.TransferAction == Resources.__1304056769 || Account.TransferAction == Resources.__233050902)
            {
                System.Windows.Forms.FolderBrowserDialog ofd = new System.Windows.Forms.FolderBrowserDialog();
                ofd.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                ofd.ShowNewFolderButton = true;
                System.Windows.Forms.DialogResult rc = ofd.ShowDialog();
                if (rc != System.Windows.Forms.DialogResult.OK)
                {
                    IsLoading = false;
                    return;
                }

                destFolder = ofd.SelectedPath.TrimEnd('\\');
            }
            foreach (PopMessage m in msgs)
            {
                if (Account.TransferAction == Resources.__508842377)
                {
                    File.Delete(dir + "\\" + m.FileId + ".eml");
                }
                else if (Account.TransferAction == Resources.__233050902)
                {
                    // When the destination already has a file with that name, the source file
                    // stays where it is.
                    if (!File.Exists(destFolder + "\\" + m.FileId + ".eml"))
                        File.Move(dir + "\\" + m.FileId + ".eml", destFolder + "\\" + m.FileId + ".eml");
                }
                else if (Account.TransferAction == Resources.__1304056769)
                {
                    if (!File.Exists(destFolder + "\\" + m.FileId + ".eml"))
                        File.Copy(dir + "\\" + m.FileId + ".eml", destFolder + "\\" + m.FileId + ".eml");
                }

                // Only delete and move take messages out of the lists; a copy leaves them
                // unchanged.
                if (Account.TransferAction == Resources.__233050902 || Account.TransferAction == Resources.__508842377)
                {
                    PrimaryMessages.Remove(m);
                    // The selected page's own Messages collection is changed as well, so the page
                    // that is shown drops the item.
                    if (PrimaryPages.SelectedPage.Messages.Contains(m))
                    {
                        PrimaryPages.SelectedPage.Messages.Remove(m);
                    }
                    SecondaryMessages.Remove(m);
                    if (SecondaryPages != null && SecondaryPages.SelectedPage.Messages.Contains(m))
                    {
                        SecondaryPages.SelectedPage.Messages.Remove(m);
                    }
                }

                PrimaryPages.HighlightedCount++;
            }

            Account.StatusText = Resources._393596947;
            // Pages are rebuilt from the remaining messages, and the first page is selected again.
            PrimaryPages.LoadMessages(primaryMessages);
            PrimaryPages.VisibleItems[0].IsSelected = true;
            if (SecondaryPages != null)
            {
                SecondaryPages.LoadMessages(SecondaryMessages);
                SecondaryPages.VisibleItems[0].IsSelected = true;
            }
            IsLoading = false;
        }

        ICommand transferCommand = null;
        public ICommand TransferCommand
        {
            // The command can run only while IsLoading is false, that is, while no load or
            // transfer is in progress.
            get { return transferCommand ?? new RelayCommand(TransferSelectedMessages, () => { return IsLoading == false; }); }
        }
    }
}
