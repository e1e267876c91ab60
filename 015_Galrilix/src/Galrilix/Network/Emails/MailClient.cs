/*
 * Runs a POP3 mailbox client on two BackgroundWorkers. One lists the server inbox and downloads
 * each message not yet saved as an .eml file under StoragePath\Inbox. The other applies a command
 * such as delete to chosen messages on the server, on disk or both. Both workers use the one
 * session that TryConnect builds and Disconnect tears down under the SyncRoot lock. A successful
 * list run fills Messages from LIST and UIDL and sets IsReady, which RunCommandAsync requires, so
 * a list fetch must finish before any command runs. Results leave through events and the optional
 * Total, Progress and Busy callbacks, and ParseMessage turns a raw header block into a PopMessage.
 */
using System;
using System.ComponentModel;
using System.Net.Mail;
using System.Security.Cryptography;
using LumiSoft.Net.Mime;
using Galrilix.Network.Emails.Properties;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Linq;
using Extra.Mail;
namespace Galrilix.Network.Emails
{
	/// <summary>
	/// Provides support for Pop3 protocol.
	/// </summary>
	public class MailClient: IDisposable
    {
        /// <summary>
        /// 110 is the standard POP3 port; the one- and zero-argument constructors fall back to it.
        /// </summary>
        private const int DefaultPort = 110;
        #region Events
        
            /// <summary>
            /// Raised inside TryConnect, while SyncRoot is held, after NOOP, USER and the password
            /// command have all run without throwing.
            /// </summary>
            public event EventHandler<EventArgs> Connected;
            
            /// <summary>
            /// Raised only when Disconnect actually tears down and was called with notify set.
            /// </summary>
            public event EventHandler<EventArgs> Disconnected;
            
            /// <summary>
            /// Raised instead of disconnecting when Disconnect is asked to defer and the connection
            /// is at most five seconds old.
            /// </summary>
            public event EventHandler<EventArgs> Idle;
            
            /// <summary>
            /// Raised by connection, storage, list and command failures. OnConnected also raises it
            /// with an argument-less FailureEventArgs when a worker completes normally.
            /// </summary>
            public event EventHandler<FailureEventArgs> Error;
            
            /// <summary>
            /// Raised once per message that the command worker handled under a known operation,
            /// after the progress callback for that message.
            /// </summary>
            public event EventHandler<AccountMessageEventArgs> CommandCompleted;
        
            /// <summary>
            /// Raised during a list run for each server message whose .eml file already exists
            /// locally; its Subject carries the file path rather than a mail subject.
            /// </summary>
            public event EventHandler<MessageInfoEventArgs> MessageCached;
        
            /// <summary>
            /// Raised from the session's Top callback once the message has been given the index,
            /// UID and size recorded for it in Messages.
            /// </summary>
            public event EventHandler<NewMessageEventArgs> MessageDownloaded;
            
            /// <summary>
            /// Raised while a message body streams in, after Fraction has been set from the bytes
            /// received so far.
            /// </summary>
            public event EventHandler<ProgressEventArgs> Progress;
            
            /// <summary>
            /// Raised in the list worker after each TOP download, before the optional server delete
            /// and before the file is written.
            /// </summary>
            public event EventHandler<NewMessageEventArgs> MessageReceived;
            
            /// <summary>
            /// Raised with the STAT count and total size, before LIST and UIDL fill Messages.
            /// </summary>
            public event EventHandler<ListEventArgs> ListLoaded;

            public event EventHandler<StatusEventArgs> Log;

            public event EventHandler<StatusEventArgs> Trace;
            
        #endregion
        /// <summary>
        /// Set when a connection is established. Disconnect compares it against now when asked to
        /// defer. While it still holds its default value, any deferred disconnect goes ahead.
        /// </summary>
        private DateTime connectedAt;
        /// <summary>
        /// Drives ListWorker_DoWork. Cancellation is only checked inside the loop that compares
        /// server messages with local files.
        /// </summary>
        private BackgroundWorker listWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };
        /// <summary>
        /// Drives CommandWorker_DoWork; the tuple passed to RunWorkerAsync is its only input.
        /// </summary>
        private BackgroundWorker commandWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };
        /// <summary>
        /// Held only around starting or cancelling a worker, so that a start and a cancel on the
        /// same worker do not interleave.
        /// </summary>
        private System.Threading.Mutex workerMutex = new System.Threading.Mutex();
        /// <summary>
        /// Receives the number of items a run will process: missing messages for a list run,
        /// selected messages for a command run.
        /// </summary>
        public Action<int> TotalCallback = null;
        /// <summary>
        /// Receives the running count of items processed, starting at 1.
        /// </summary>
        public Action<int> ProgressCallback = null;
        /// <summary>
        /// Invoked with true before the first item of a run and with false after the last, and only
        /// when the run processes at least one item.
        /// </summary>
        public Action<bool> BusyCallback = null;
        /// <summary>
        /// Keyed by server message number. It is handed to the LIST and UIDL commands, and under
        /// SyncRoot the download and progress handlers look up a message's index, UID and size
        /// here.
        /// </summary>
        internal SortedDictionary<int, MessageListEntry> Messages = new SortedDictionary<int, MessageListEntry>();
        public bool Stale = false;
        /// <summary>
        /// The connection and session below are replaced together by TryConnect and cleared
        /// together by Disconnect.
        /// </summary>
        private MailConnection connection = null;
        private Pop3Session session = null;
        /// <summary>
        /// When true, TryConnect ignores an existing session and Disconnect drops references
        /// without sending QUIT. It is set after a failure on a reused connection.
        /// </summary>
        private bool forceReconnect = false;
        /// <summary>
        /// Guards connect, disconnect and the Messages lookups made from session callbacks.
        /// </summary>
        private object SyncRoot = new object();
        /// <summary>
        /// Used only for the random 100–1999 ms pauses when SimulateDelay is on.
        /// </summary>
        private Random random = new Random((int)DateTime.Now.Ticks);
        /// <summary>
        /// Set by any path that already raised Error itself, so that the RunWorkerCompleted
        /// handlers do not report the same run a second time. Each DoWork run resets it at its
        /// start.
        /// </summary>
        bool errorReported = false;
        /// <summary>
        /// Holds full paths of .eml files found in the inbox folder during one list run; it is
        /// emptied before and after that run's comparison.
        /// </summary>
        Dictionary<string, bool> localFiles = new Dictionary<string, bool>();
		#region Constructor
        
            /// <summary>
            /// Wires both workers to their DoWork and completion handlers, so every constructor
            /// path ends here.
            /// </summary>
            public  MailClient(string host, int port)
            {
                listWorker.RunWorkerCompleted += ListWorker_RunWorkerCompleted;
                listWorker.DoWork += ListWorker_DoWork;
                commandWorker.RunWorkerCompleted += CommandWorker_RunWorkerCompleted;
                commandWorker.DoWork += CommandWorker_DoWork;
                Host = host;
                Port = port;
                IsReady = false;
            }

            public  MailClient(string host)
                : this(host, DefaultPort)
            {
                IsReady = false;
            }

            public  MailClient()
                : this(string.Empty, DefaultPort)
			{
                IsReady = false;
            }
            
        #endregion

		#region Properties

            public string Host { get; set; }

            public int Port { get; set; }

            public string UserName { get; set; }

            public string Password { get; set; }

            public bool UseSecure { get; set; }

            public bool DeleteOnFetch { get; set; }

            public int RetryCount { get; set; }

            public string StoragePath { get; set; }

            public bool IsReady { get; set; }

            public bool SimulateDelay { get; set; }

            /// <summary>
            /// True while either worker is running; IsListBusy and IsCommandBusy report each worker
            /// on its own.
            /// </summary>
            public bool IsBusy
            {
                get { return listWorker.IsBusy || commandWorker.IsBusy; }
            }
        
        #endregion
        
        #region Methods
	
            #region Public

                /// <summary>
                /// Cleans up any resources being used.
                /// </summary>
                public void Dispose()
                {
                    // Passing true releases the workers, the mutex and the connection;
                    // SuppressFinalize then skips finalization for this object.
                    Dispose(true);
                    GC.SuppressFinalize(this);
                }
                
                /// <summary>
                /// Clean up any resources being used.
                /// </summary>
                /// <param name="disposing"></param>
                protected virtual void Dispose(bool disposing)
                {
                    if (disposing)
                    {
                        // The list worker and mutex are disposed before the session is closed.
                        listWorker.Dispose();
                        workerMutex.Dispose();
                        // Quits without raising Disconnected and without deferring, whatever the
                        // connection's age.
                        Disconnect(false, false);
                    }
                }

          /// <summary>
		  /// Gets if POP3 client is connected to POP3 server.
		  /// </summary>
		  public bool IsConnected
		  {
                // Needs a session that reports itself connected and whose IsDisposed flag is true;
                // TryConnect sets that flag only after authentication succeeds.
                get { return session != null && session.IsConnected == true && session.IsDisposed == true; }
		  }
		  		
		  /// <summary>
		  /// Connects and authenticates to POP3 server.
		  /// </summary>
          /// <param name="incremental"></param>
          /// <returns></returns>
          public bool TryConnect(out bool incremental)
		  {
              // The whole connect sequence runs under SyncRoot, so a concurrent Disconnect or
              // Messages lookup waits until authentication finishes.
              lock (SyncRoot)
              {
                  // incremental stays true when an existing session is reused, and also when a
                  // failure comes before a new connection object exists. The list worker uses it
                  // to decide whether a reconnect is worth trying.
                  incremental = true;
                  
                  // Reuses the live session unless a reconnect was forced.
                  if (IsConnected == true && forceReconnect == false)
                      return true;

                  if (string.IsNullOrWhiteSpace(Host))
                  {
                      // An empty or whitespace Host throws rather than returning false. In the
                      // list worker that exception reaches the reconnect path, because incremental
                      // is still true.
                      throw new InvalidOperationException(Resources.__1031989945);
                  }
                  
                  try
                  {
                      // Only a SocketException from opening the connection is turned into a false
                      // return. Failures during the commands below propagate to the caller.
                      connection = new MailConnection(this);
                      incremental = false;
                  }
                  catch (System.Net.Sockets.SocketException ex)
                  {
                      if (Error != null)
                      {
                          FailureEventArgs args = new FailureEventArgs(ex);
                          Error(this, args);
                      }

                      // Flags the failure as already reported, because the list worker returns
                      // after a false result without raising Error itself.
                      errorReported = true;

                      return false;
                  }
                                    
                  // --- Pop3 -> '_Pop3'-wrapper
                  this.session = new Pop3Session(this, connection);
                  // Registers the download and progress handlers on the new session before any
                  // command runs.
                  this.session.Top.MessageCallback = OnMessageDownloaded;
                  this.session.Client.ProgressHandler = OnMessageProgress;

                  // --- Authentication --------------------------------------------------------------------//
                  this.session.NoOp.Execute();
                  // NOOP, USER and the password command run in this order; if any of them throws,
                  // IsDisposed is not set and IsConnected stays false.
                  this.session.User.Execute(UserName);
                  this.session.UserLogin.Execute(Password);
                  // --- End Authentication ----------------------------------------------------------------//

                  session.IsDisposed = true;
                  if (Connected != null)
                      Connected(this, EventArgs.Empty);


                  // Recorded for Disconnect's five-second deferral check.
                  connectedAt = DateTime.Now;

                  // Clears the forced-reconnect request, so later calls reuse this session.
                  forceReconnect = false;
                  Stale = false;

                  return true;
              }
		  }

		  /// <summary>
		  /// Disconnects from POP3 server.
		  /// </summary>		
		  public void Disconnect(bool notify=false, bool deferIfRecent=false)
		  {
              lock (SyncRoot)
              {
                  // Example: a call with deferIfRecent three seconds after connecting takes the
                  // Idle branch and leaves the connection open. Six seconds after connecting, or
                  // with deferIfRecent false, it tears down.
                  if (!deferIfRecent || (DateTime.Now - connectedAt > TimeSpan.FromSeconds(5)))
                  {
                      // QUIT and disposal are skipped when a reconnect is forced, so a broken
                      // session is only dropped.
                      if (IsConnected == true && forceReconnect == false)
                      {
                          try
                          {
                              // Sends QUIT, waits 300 ms, then disposes the session and the
                              // connection; any exception here is swallowed so the references are
                              // still cleared.
                              session.Quit.Execute();
                              System.Threading.Thread.Sleep(300);
                              session.Dispose();
                              connection.Dispose();
                          }
                          catch { }
                      }
                      // The fields are cleared even when QUIT was skipped or failed, so the next
                      // TryConnect builds a fresh connection.
                      connection = null;
                      session = null;
                      if (notify)
                      {
                          if (Disconnected != null)
                              Disconnected(this, EventArgs.Empty);
                      }
                  }
                  else if (deferIfRecent)
                  {
                      if (Idle != null)
                          Idle(this, EventArgs.Empty);
                  }
              }
		  }

            /// <summary>
            /// Throws MailOperationException with OperationInProgress set if a list run is already
            /// active.
            /// </summary>
            public void FetchListAsync()
            {
                if (listWorker.IsBusy)
                {
                    MailOperationException ex = new MailOperationException();
                    ex.OperationInProgress = true;
                    throw ex;
                }

                // The start is done while holding workerMutex, so it cannot interleave with
                // Cancel.
                workerMutex.WaitOne();
                listWorker.RunWorkerAsync();
                workerMutex.ReleaseMutex();
            }

            /// <summary>
            /// Only requests cancellation. The running list worker sees the request while comparing
            /// server messages with local files, and downloads that start afterwards are not
            /// affected by it.
            /// </summary>
            public void Cancel()
            {
                workerMutex.WaitOne();
                listWorker.CancelAsync();
                workerMutex.ReleaseMutex();
            }

            /// <summary>
            /// messages may mix folders: each message with a Folder uses that folder's scope, and
            /// the given scope applies only to messages without one.
            /// </summary>
            public void RunCommandAsync(MailOperation command, FolderScope scope, PopMessage[] messages)
            {
                // IsReady becomes true only after a list run completes without error or
                // cancellation.
                if (IsReady == false)
                {
                    throw new InvalidOperationException(Resources._236551909);
                }

                if (commandWorker.IsBusy)
                {
                    MailOperationException ex = new MailOperationException();
                    ex.OperationInProgress = true;
                    throw ex;
                }

                workerMutex.WaitOne();
                // The three arguments are packed into one tuple, because BackgroundWorker passes a
                // single argument object to DoWork.
                commandWorker.RunWorkerAsync(
                    new System.Tuple<MailOperation, FolderScope, PopMessage[]>(
                        command, scope, messages)
                        );
                workerMutex.ReleaseMutex();
            }

            /// <summary>
            /// Requests cancellation of the command worker under the same mutex used to start it.
            /// </summary>
            public void CancelCommand()
            {
                workerMutex.WaitOne();
                commandWorker.CancelAsync();
                workerMutex.ReleaseMutex();
            }

            public bool IsListBusy()
            {
                return listWorker.IsBusy;
            }

            public bool IsCommandBusy()
            {
                return commandWorker.IsBusy;
            }

        #endregion

            #region Protected

                protected void OnListLoaded(int count, int size)
                {
                    if (ListLoaded != null)
                    {
                        ListLoaded(this, new ListEventArgs(count, size));
                    }
                }

                protected void OnMessageReceived(PopMessage message)
                {
                    if (MessageReceived != null)
                    {
                        var args = new NewMessageEventArgs(message);
                        // Every message raised from this client is tagged with the "Inbox" folder.
                        args.Folder = "Inbox";
                        MessageReceived(this, args);
                    }
                }

                protected void OnMessageDownloaded(PopMessage message)
                {
                    if (MessageDownloaded != null)
                    {
                        // The message number comes from the last argument of the TOP command that
                        // produced this message. It must be a key in Messages, or the lookup
                        // throws KeyNotFoundException.
                        int key = (int)message.Command.LastArgument;

                        MessageListEntry value;
                        // Only the lookup holds SyncRoot; the event is raised after the lock is
                        // released, so handlers can call back into the client.
                        lock (SyncRoot)
                        {
                            value = Messages[key];
                        }

                        // Copies the server index, UID and size recorded by LIST and UIDL onto the
                        // parsed message.
                        message.Index = value.Index;
                        message.Uid = value.Uid;
                        message.Size = value.Size;

                        NewMessageEventArgs source = new NewMessageEventArgs(message);
                        source.Folder = "Inbox";
                        MessageDownloaded(this, source);
                    }
                }

                protected void OnMessageProgress(ProgressEventArgs e)
                {
                    if (Progress != null)
                    {
                        lock (SyncRoot)
                        {
                            // e.Total is used as the Messages key for the message being received,
                            // and that entry's Size is the expected byte count.
                            MessageListEntry command = Messages[e.Total];
                            // Example: 1500 bytes received of a recorded size of 1000 gives 1.5,
                            // which is clamped to 1. Receiving 250 of 1000 gives 0.25.
                            double progress = (double)e.Index / command.Size;
                            e.Fraction = progress > 1 ? 1 : progress;
                        }

                        Progress(this, e);
                    }
                }

                protected void OnConnected()
                {
                    // Called after a worker completes normally; it reports through Error with an
                    // argument-less FailureEventArgs.
                    if (Error != null)
                    {
                        Error(this, new FailureEventArgs());
                    }
                }

                protected void OnError(Exception ex)
                {
                    if (Error != null)
                    {
                        Error(this, new FailureEventArgs(ex));
                    }
                }

                protected void OnCommandCompleted(MailOperation command, PopMessage message)
                {
                    // The command and message are passed together in AccountMessageEventArgs.
                    if (CommandCompleted != null) CommandCompleted(this, new AccountMessageEventArgs(command, message));
                }

                protected void OnLog(string text)
                {
                    if (Log != null)
                    {
                        Log(this, new StatusEventArgs(text));
                    }
                }

                protected void OnTrace(string text)
                {
                    if (Trace != null)
                    {
                        Trace(this, new StatusEventArgs(text));
                    }
                }

            #endregion

                /// <summary>
                /// Runs on the list worker thread in this order: connect, STAT, LIST and UIDL,
                /// compare with the local Inbox folder, then download each missing message and save
                /// it as .eml.
                /// </summary>
                private void ListWorker_DoWork(object sender, DoWorkEventArgs e)
                {
                    errorReported = false;
                    string inboxPath;

                    // Without StoragePath nothing is fetched; the error is raised here and flagged
                    // so that completion does not report again.
                    if (StoragePath == null)
                    {
                        if (Error != null)
                        {
                            Exception ex = new Exception(Resources.__1697875805);
                            FailureEventArgs args = new FailureEventArgs(ex);
                            Error(this, args);
                        }

                        errorReported = true;
                    }
                    else
                    {
                        bool incremental = false;
                        try
                        {
                            // A false result means TryConnect already raised Error and flagged it.
                            if (!TryConnect(out incremental))
                                return;

                            // Messages and localFiles are rebuilt from scratch on every run.
                            Messages.Clear();
                            localFiles.Clear();
                            
                            // For inbox
                            this.session.Top.MessageCallback = OnMessageDownloaded;
                            this.session.Client.ProgressHandler = OnMessageProgress;

                            // --- List Inbox ------------------------------------------------------------------------//
                            this.session.Stat.Execute();
                            // --- End List Inbox
                        }
                        catch (Exception ex)
                        {
                            // A failure on a reused session triggers one reconnect. forceReconnect
                            // makes Disconnect drop the old session without QUIT and makes
                            // TryConnect open a new one, after which STAT is retried.
                            if (incremental)
                            {
                                forceReconnect = true;
                                Disconnect(false,false);
                                // Exceptions thrown by this second TryConnect or by the retried
                                // STAT are not caught here; they reach RunWorkerCompleted as
                                // e.Error.
                                if (!TryConnect(out incremental))
                                {
                                    if (Error != null)
                                    {
                                        Exception ex2 = new Exception(Resources.__1778646312);
                                        FailureEventArgs args = new FailureEventArgs(ex2);
                                        Error(this, args);
                                    }

                                    errorReported = true;
                                    return;
                                }
                                else
                                {
                                    this.session.Stat.Execute();
                                }
                            }
                            else
                            {
                                // A failure on a freshly opened connection is reported at once,
                                // with no retry.
                                if (Error != null)
                                {
                                    // invoke and forget
                                    FailureEventArgs args = new FailureEventArgs(ex);
                                    Error(this, args);
                                }

                                errorReported = true;
                                return;
                            }
                        }

                        // Reports the STAT totals before LIST and UIDL run, so listeners learn the
                        // mailbox size first.
                        OnListLoaded(this.session.Stat.Count, this.session.Stat.Size);
                        // Both commands are given Messages as their entry store before they run
                        // with -1. The UIDs read below come from this dictionary.
                        session.List.Entries = Messages;
                        session.Uidl.Entries = Messages;

                        // --- List UIDL ------------------------------------------------------------------------//
                        this.session.List.Execute(-1);
                        this.session.Uidl.Execute(-1);

                        string insertPath;
                        bool createDirectory;

                        #region Incremental
                        // Collects, in message-number order, the server messages that have no
                        // matching local file.
                        SortedDictionary<int, MessageListEntry> missingList = new SortedDictionary<int, MessageListEntry>();

                        {
                            // Path.Combine adds a separator only where there is none, so
                            // both "C:\Mail" and "C:\Mail\" give "C:\Mail\Inbox".
                            inboxPath = Path.Combine(StoragePath, "Inbox");
                            // Despite its name, this flag is true when the Inbox folder already
                            // exists. When it is false, no file lookups happen and every message
                            // counts as missing.
                            createDirectory = Directory.Exists(inboxPath);

                            if (createDirectory)
                            {
                                // Only files ending in .eml are indexed; their full paths are
                                // compared against GetMessagePath results.
                                var files = Directory.GetFiles(inboxPath, @"*.eml");
                                foreach (var file in files)
                                    localFiles.Add(file, true);
                            }

                            foreach (var item in Messages)
                            {
                                // A cancel stops the comparison early, but the messages already
                                // placed in missingList are still downloaded below.
                                if (listWorker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    break;
                                }

                                int i = item.Key;

                                // A UID holding characters not valid in a file name yields a null
                                // path, so that message always counts as missing.
                                insertPath = createDirectory ? GetMessagePath(inboxPath, item.Value.Uid) : null;

                                bool exists = insertPath != null && localFiles.ContainsKey(insertPath);
                                if (exists)
                                {
                                    // for incremental
                                    if (MessageCached != null)
                                    {
                                        MessageInfoEventArgs args = new MessageInfoEventArgs();
                                        args.Index = i;
                                        args.Uid = item.Value.Uid;
                                        args.Subject = insertPath;
                                        args.Folder = "Inbox";

                                        MessageCached(this, args);
                                    }

                                    if (!localFiles.ContainsKey(insertPath))
                                        localFiles.Add(insertPath, true);
                                }
                                else
                                    missingList.Add(item.Key, item.Value);
                            }

                            // Cleared here so the file set does not outlive the comparison.
                            localFiles.Clear();
                        }
                        #endregion

                        // The total passed here is the number of missing messages, not the
                        // server's STAT count.
                        TotalCallback?.Invoke(missingList.Count);

                        int actualWork = 0;
                        foreach (var kv in missingList)
                        {
                            // BusyCallback(true) fires once, just before the first download.
                            if (actualWork == 0)
                                if (BusyCallback != null) BusyCallback(true);

                            // TOP runs with the message number. OnMessageDownloaded and
                            // OnMessageProgress fire from inside this call through the handlers
                            // registered on the session.
                            session.Top.Execute(kv.Key);
                            OnMessageReceived(session.Top.Message);

                            // DELE is sent right after the download and before the local file is
                            // written.
                            if (DeleteOnFetch)
                                session.Delete.Execute(kv.Key);

                            actualWork++;
                            if (ProgressCallback != null)
                                ProgressCallback(actualWork);

                            // Runs for each message when the folder was absent at the start;
                            // Directory.CreateDirectory does nothing once the folder exists.
                            if (!createDirectory)
                                Directory.CreateDirectory(inboxPath);

                            // The file name is the UID plus .eml, so a message saved here is
                            // recognized as cached on the next run.
                            insertPath = GetMessagePath(inboxPath, kv.Value.Uid);
                            // Nothing is written when the UID gives no valid file name or the raw
                            // text is empty or whitespace.
                            if (insertPath != null && !string.IsNullOrWhiteSpace(session.Top.RawText))
                            {
                                // StreamWriter creates or overwrites the file using UTF-8
                                // encoding.
                                var writer = new StreamWriter(insertPath);
                                writer.Write(session.Top.RawText);
                                writer.Flush();
                                writer.Close();
                            }

                            if (SimulateDelay)
                            {
                                // Random.Next excludes its upper bound, so each pause lasts from
                                // 100 to 1999 ms.
                                int ms = random.Next(100, 2000);
                                Thread.Sleep(ms);
                            }
                        }

                        // BusyCallback(false) matches the single true raised for the first
                        // download.
                        if (actualWork > 0)
                            BusyCallback?.Invoke(false);
                    }
                }

                private void ListWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
                {
                    // Runs on the thread that started the worker. Runs whose failure was already
                    // reported end here silently.
                    if (errorReported) return;
                    
                    // e.Cancelled is true when DoWork set e.Cancel after a cancel request. It is
                    // reported as a MailOperationException with Cancelled set.
                    if (e.Cancelled )
                    {
                        var args = new MailOperationException();
                        args.Cancelled = true;
                        OnError(args);
                    }
                    else if (e.Error != null)
                    {
                        OnError(e.Error);
                    }
                    else
                    {
                        // Only a run without error or cancellation marks the client ready, which
                        // unlocks RunCommandAsync.
                        IsReady = true;
                        OnConnected();
                    }
                }

                /// <summary>
                /// Runs on the command worker thread. It goes through the selected messages in
                /// order, applies the operation within each message's scope, and reports progress
                /// for each message.
                /// </summary>
                private void CommandWorker_DoWork(object sender, DoWorkEventArgs e)
                {
                    var args = e.Argument as Tuple<MailOperation, FolderScope, PopMessage[]>;
                    errorReported = false;

                    // The total is the number of selected messages, including any that end up
                    // doing nothing.
                    TotalCallback?.Invoke(args.Item3.Length);

                    int actualWork = 0;
                    string deletePath;
                    int ms;

                    foreach (PopMessage message in args.Item3)
                    {
                        if (actualWork == 0)
                            BusyCallback?.Invoke(true);

                        FolderScope scp;
                        // A message's own folder scope overrides the scope passed to
                        // RunCommandAsync.
                        if(message.Folder == null)
                            scp = args.Item2;
                        else scp = message.Folder.Scope;

                        bool commandSent = false;

                        switch (args.Item1)
                        {
                            case MailOperation.Delete:
                                {
                                    // The server DELE is sent only for All or Server scope and
                                    // when the message's IsBusy flag is set. It uses the message's
                                    // server index.
                                    if ((scp == FolderScope.All || scp == FolderScope.Server)
                                        && message.IsBusy)
                                    {
                                        // A failing DELE raises Error, flags it, and ends the
                                        // whole run; later messages are not processed.
                                        try
                                        {
                                            session.Delete.Execute(message.Index);
                                        }
                                        catch (Exception ex)
                                        {
                                            // invoke event handler and forget
                                            if (Error != null)
                                            {
                                                var Args = new FailureEventArgs(ex);
                                                Error(this, Args);
                                            }

                                            errorReported = true;
                                            return;
                                        }
                                    }
                                    
                                    #region Inbox Delete eml files
                                    // For All or Local scope, the file that the list worker would
                                    // have saved for this UID is removed. An invalid UID gives a
                                    // null path and is skipped.
                                    if (scp == FolderScope.All || scp== FolderScope.Local)
                                    {
                                        deletePath = GetMessagePath(Path.Combine(StoragePath, "Inbox"), message.Uid);
                                        if (deletePath != null)
                                            File.Delete(deletePath);
                                    }
                                    #endregion
                                    
                                    // Marked as handled even when neither branch applied, so
                                    // CommandCompleted still fires for this message.
                                    commandSent = true;
                                }
                                break;
                        }

                        // Operations without a case here still count toward progress but raise no
                        // CommandCompleted.
                        actualWork++;
                        ProgressCallback?.Invoke(actualWork);

                        if (commandSent)
                        {
                            OnCommandCompleted(args.Item1, message);
                        }

                        // Local-only work skips the simulated network delay.
                        if (SimulateDelay && scp != FolderScope.Local)
                        {
                            ms = random.Next(100, 2000);
                            Thread.Sleep(ms);
                        }
                    }

                    if (actualWork > 0)
                        BusyCallback?.Invoke(false);
                }

                /// <summary>
                /// Mirrors ListWorker_RunWorkerCompleted, except that success here does not change
                /// IsReady.
                /// </summary>
                private void CommandWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
                {
                    if (errorReported) return;

                    if (e.Cancelled)
                    {
                        var args = new MailOperationException();
                        args.Cancelled = true;
                        OnError(args);
                    }
                    else if (e.Error != null)
                    {
                        OnError(e.Error);
                    }
                    else
                        OnConnected();
                }

                /// <summary>
                /// Routes text from other parts of the mail code to Trace when trace is set,
                /// otherwise to Log.
                /// </summary>
                internal void RaiseLog(string text, bool trace)
                {
                    if (trace)
                    {
                        OnTrace(text);
                    }
                    else
                    {
                        OnLog(text);
                    }
                }
            
            #region Statics

                /// <summary>
                /// Builds a PopMessage from a raw header block. A parse failure or a bad value for
                /// any single header is swallowed, so the result may be partly filled or empty.
                /// </summary>
                public static PopMessage ParseMessage(string header)
                {
                    PopMessage message = new PopMessage();
                    string val;
                    HeaderFieldCollection headers = new HeaderFieldCollection();
                    try { headers.Parse(header); }
                    catch { }

                    // Each header is copied inside its own try, so one malformed address does not
                    // stop the others.
                    if (TryGetHeader(headers, "From:", out val)) { try { message.From = new MailAddress(val); } catch { } }
                    if (TryGetHeader(headers, "Sender:", out val)) { try { message.Sender = new MailAddress(val); } catch { } }
                    if (TryGetHeader(headers, "Subject:", out val)) { try { message.Subject = val; } catch { } }
                    // val is reset so a missing To header leaves it null, which sends control into
                    // the fallback below.
                    val = null;
                    bool matched = false;
                    if (TryGetHeader(headers, "To:", out val)) { 
                        // Example: "undisclosed-recipients:;" trimmed of trailing spaces and
                        // semicolons becomes "undisclosed-recipients:", which starts with
                        // "undisclosed" and ends with "recipients:", so it is matched and not
                        // added.
                        matched = val.StartsWith("undisclosed")
                                && val.TrimEnd(" ;".ToArray()).EndsWith("recipients:");
                        if(!matched) { try { message.To.Add(val); } catch { } }
                    }

                    // With no usable To header, the first present header among X-Original-To,
                    // Delivered-To and X-Rcpt-To supplies the recipient, prefixed with "*".
                    if (string.IsNullOrEmpty(val) || matched)
                    {
                        if (TryGetHeader(headers, "X-Original-To:", out val)
                        || TryGetHeader(headers, "Delivered-To:", out val)
                        || TryGetHeader(headers, "X-Rcpt-To:", out val))
                        {
                            try { message.To.Add("*" + val); } catch { }
                        }
                    }
                    
                    if (TryGetHeader(headers, "Cc:", out val)) { try { message.CC.Add(val); } catch { } }
                    if (TryGetHeader(headers, "Bcc:", out val)) { try { message.Bcc.Add(val); } catch { } }
                    // Dates are parsed with LumiSoft's MimeUtils.ParseDate; a date it cannot parse
                    // leaves Date unset.
                    if (TryGetHeader(headers, "Date:", out val)) { try { message.Date = MimeUtils.ParseDate(val); } catch { } }
                    if (TryGetHeader(headers, "Reply-To:", out val)) { try { message.ReplyToList.Add(val); } catch { } }
                    
                    return message;
                }

                private static bool TryGetHeader(HeaderFieldCollection headers, string name, out string value)
                {
                    // A header that is present but has an empty value counts as absent, and value
                    // is then null.
                    bool res = headers.GetFirst(name) != null && !string.IsNullOrEmpty(headers.GetFirst(name).Value);

                    if (res)
                        value = headers.GetFirst(name).Value;
                    else value = null;

                    return res;
                }

                private static string GetMessagePath(string inboxPath, string uid)
                {
                    // Example: uid "abc123" gives inboxPath\abc123.eml, while "a/b" contains a
                    // character not valid in file names and returns null. A null uid passes this
                    // check.
                    if (uid != null && uid.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                        return null;

                    // Concatenating a null uid gives just ".eml", so the path still points into
                    // the inbox folder.
                    return Path.Combine(inboxPath, uid + ".eml");
                }

            #endregion
        #endregion
    }
}
