/*
 * Sends one MIME message over SMTP to a list of recipients, either on the calling thread through
 * Send or in the background through BeginSend. BeginSend starts a coordinating thread that groups
 * the recipients by the text from "@" onward, copies the rest of the message once per group and
 * starts one sender thread per group, holding back while too many are registered. Every session,
 * synchronous or threaded, runs on the one shared SmtpClientEx under a lock, so groups reach the
 * server one after another. Threads find their arguments by looking themselves up in Hashtables
 * keyed by Thread. Results come back as events, marshalled to the Dispatcher when one is set and
 * the caller is on another thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LumiSoft.Net.SMTP.Client;
using System.IO;
using LumiSoft.Net;
using System.Windows;
using System.Windows.Threading;
using System.Collections;
using System.Threading;
using LumiSoft.Net.SMTP;
using System.Net;

namespace Galrilix.Network.Emails.Services
{
    public class BulkMailer
    {
        #region internal state shared by the sender threads
        /// <summary>
        /// Guards dicJobIDInThreadContext only; the other shared tables are locked on themselves.
        /// </summary>
        private object obj = new object();
        /// <summary>
        /// Track the JobID in the context of this thread.
        /// </summary>
        private Dictionary<int, string> dicJobIDInThreadContext = new Dictionary<int, string>();
        /// <summary>
        /// Per-thread job ID keyed by ManagedThreadId: a sender thread sets "Thread: 14" and later
        /// reads in that same thread see it, while a thread that never set a value reads null.
        /// </summary>
        public string JobID
        {
            get {
                lock (obj)
                {
                    int nThreadID = Thread.CurrentThread.ManagedThreadId;
                    string strJobID = null;
                    if (dicJobIDInThreadContext.TryGetValue(nThreadID, out strJobID))
                    {
                        return strJobID;
                    }
                    return null;
                }
            }
            set
            {
                lock (obj)
                {
                    int nThreadID = Thread.CurrentThread.ManagedThreadId;
                    dicJobIDInThreadContext[nThreadID] = value;
                }
            }
        }

        /// <summary>
        /// User name and password are sent only when both are non-empty, as checked in
        /// SendMessages_SeriesDynamic.
        /// </summary>
        private string _strUser = "";
        private string _strPassword = "";
        /// <summary>
        /// Sent in EHLO; filled from Dns.GetHostName in the constructor.
        /// </summary>
        private string _strLocalHostName = "";
        private string _strHostName = "";
        private string[] _emailDataArray = null;
        private bool _enableAuthenticate = false;
        private int _nPort = 25;
        private bool _useSsl = false;

        /// <summary>
        /// Limit on registered sender threads, kept at 1 or more by MaxThreads.
        /// </summary>
        private int _poolSize = 10;

        /// <summary>
        /// SendErrorEventArgs collected by OnError, cleared at the start of each Send or BeginSend
        /// and read through Errors.
        /// </summary>
        private ArrayList _error = null;
        /// <summary>
        /// Maps each coordinating thread started by BeginSend to its argument array until that
        /// thread takes it out.
        /// </summary>
        private Hashtable _threads = null;

        private Dispatcher _dispatcher = null;

        /// <summary>
        /// Maps each sender thread to {recipients, from, stream}; an entry stays until the thread
        /// has finished, so its Count is the number of unfinished sender threads, which drives the
        /// throttle, the final wait, IsBusy and GetJobCount.
        /// </summary>
        private Hashtable _TotalSMTPSenderThreadPool = null;
        /// <summary>
        /// The SMTP session logger of the client used by all sending jobs.
        /// </summary>
        public LumiSoft.Net.SocketLogger SessionLogger
        {
            get { return this._20160809WHNetSMTPClientSession.SessionActiveLog; }
        }

        private bool _enabled = false;
        #endregion

        #region SMTP client session
        /// <summary>
        /// Single client shared by every session; SendMessages_SeriesDynamic locks on it, so only
        /// one SMTP conversation runs at a time.
        /// </summary>
        LumiSoft.Net.SMTP.Client.SmtpClientEx _20160809WHNetSMTPClientSession;
        #endregion

        #region constructors
        /// <summary>
        /// Uses the application's dispatcher for events.
        /// </summary>
        public BulkMailer()
            : this(null)
        {
        }

        public BulkMailer(Dispatcher dispatcher)
        {
            this._20160809WHNetSMTPClientSession = new LumiSoft.Net.SMTP.Client.SmtpClientEx();
            // Progress reports from the client go through OnProgress, which adds the job ID and
            // marshals them.
            this._20160809WHNetSMTPClientSession.ProgressHandler = new Action<object, PartOfMessage_EventArgs>(OnProgress);
            // With no dispatcher given, a WPF Application must be running, as Application.Current
            // is read here.
            this._dispatcher = dispatcher == null ? ApplicationDispatcher() : dispatcher;

            this._error = new ArrayList();
            this._TotalSMTPSenderThreadPool = new Hashtable();

            this._threads = new Hashtable();

            // Session log lines are forwarded through SessionLog.
            this._20160809WHNetSMTPClientSession.SessionLog += new LumiSoft.Net.LogEventHandler(LumiSoft_SMTPSessionLog);
            try
            {
                // When the host name can't be read, "UNKNOWN" is used in EHLO instead.
                this._strLocalHostName = Dns.GetHostName();
            }
            catch
            {
                this._strLocalHostName = "UNKNOWN";
            }
        }
        // Kept in a method of its own, so that a caller that hands in a dispatcher never loads PresentationFramework.
        private static Dispatcher ApplicationDispatcher() { return Application.Current.Dispatcher; }
        #endregion

        #region gets session log and sends it to log event handler
        /// <summary>
        /// Raised on whichever thread the client logs on; it doesn't go through the dispatcher.
        /// </summary>
        private void LumiSoft_SMTPSessionLog(object sender, Log_EventArgs e)
        {
            if (this.SessionLog != null)
            {
                this.SessionLog(sender, e);
            }
        }
        #endregion

        #region asynchronous sending, split by recipient domain over sender threads
        /// <summary>
        /// Sends given messages.
        /// </summary>
        /// <param name="_strRecipientList">Message recipients.</param>
        /// <param name="from">Sender email address.</param>
        /// <param name="message">Mime message.</param>
        /// <param name="id">Message ID.</param>
        public void BeginSend(string[] _strRecipientList, string from, Stream message, string id)
        {
            // Errors from an earlier run are dropped before a new run starts.
            this._error.Clear();
            Thread thread = new Thread(new ThreadStart(ThreadProc_StartSend_SeriesFixed));
            // Arguments are stored before Start, so the new thread can find them by looking itself
            // up.
            this._threads.Add(thread, new object[] { _strRecipientList, from, message, id });
            thread.Start();
        }
        private void ThreadProc_StartSend_SeriesFixed()
        {
            // A thread with no entry has nothing to send and stops.
            if (this._threads.Contains(Thread.CurrentThread) == false)
            {
                return;
            }

            object[] param = (object[])this._threads[Thread.CurrentThread];

            string[] recipients = (string[])param[0];
            string from = (string)param[1];
            Stream message = (Stream)param[2];
            string id = (string)param[3];

            // The entry is taken out under the lock once its arguments have been read.
            lock (this._threads)
            {
                if (this._threads.ContainsKey(Thread.CurrentThread) == false)
                {
                    return;
                }

                this._threads.Remove(Thread.CurrentThread);
            }

            // Maps the domain part to an ArrayList of the recipients sharing it.
            Hashtable hostnames = new Hashtable();

            foreach (string rcpt in recipients)
            {
                int index = rcpt.IndexOf("@");
                if (index < 0)
                {
                    index = rcpt.Length;
                }
                string hostname = rcpt.Substring(index);

                if (hostnames.Contains(hostname))
                {
                    ArrayList hostList = (ArrayList)hostnames[hostname];
                    hostList.Add(rcpt);
                }
                else
                {
                    ArrayList hostList = new ArrayList();
                    hostList.Add(rcpt);

                    hostnames.Add(hostname, hostList);
                }
            }

            // One sender thread per group.
            foreach (object obj in hostnames.Values)
            {
                ArrayList recipientList = (ArrayList)obj;
                string[] _recipientList_Fixed = new string[recipientList.Count];
                recipientList.CopyTo(_recipientList_Fixed);

                // Copies the bytes from the current position to the end into a group-owned
                // MemoryStream, then restores the position so the next group copies the same
                // bytes; with Length 1000 and Position 200, 800 bytes are copied. The stream must
                // support Length and Position.
                long position = message.Position;

                byte[] bytes = new byte[message.Length - message.Position];
                message.Read(bytes, 0, (int)(message.Length - message.Position));
                MemoryStream _mailMessageStreamFixed = new MemoryStream(bytes);
                message.Position = position;

                Thread thread = new Thread(new ThreadStart(ThreadProc_StartSend_SeriesFixed_continue));
                // The thread carries the caller's message ID as its name.
                thread.Name = id;

                lock (this._TotalSMTPSenderThreadPool)
                {
                    // Registered before Start, so the sender thread finds its arguments and the
                    // pool count includes it at once.
                    this._TotalSMTPSenderThreadPool.Add(thread, new object[] { _recipientList_Fixed, from, _mailMessageStreamFixed});
                }
                thread.Start();

                // After each start this thread waits until no more than MaxThreads sender threads
                // remain registered; MaxThreads is read on every pass, so changing it takes effect
                // during a run.
                while (this._TotalSMTPSenderThreadPool.Count > this._poolSize)
                {
                    Thread.Sleep(100);
                }
            }

            // Waits until the pool is empty, which counts any sender thread, including those from
            // another BeginSend still running.
            while (this._TotalSMTPSenderThreadPool.Count > 0)
            {
                Thread.Sleep(300);
            }
            // Finished is raised on this background thread, not through the dispatcher.
            OnMailServerAllOutboxThreadFinished();
        }
        #endregion

        #region synchronous sending, returns succeed or failed
        /// <summary>
        /// Sends given messages.
        /// </summary>
        /// <param name="_strRecipientList">Message recipients.</param>
        /// <param name="from">Sender email address.</param>
        /// <param name="message">Mime message.</param>
        public bool Send(string[] _strRecipientList, string from, Stream message)
        {
            // Runs the session on the calling thread, which waits while a sender thread holds the
            // client lock; returns false when the session threw.
            this._error.Clear();

            return SendMessages_SeriesDynamic(_strRecipientList, from, message);
        }
        #endregion

        #region sender thread
        /// <summary>
        /// Body of each sender thread: reads its arguments without removing them, tags the thread
        /// with a job ID, raises JobStarted and runs the session.
        /// </summary>
        private void ThreadProc_StartSend_SeriesFixed_continue()
        {
            try
            {
                if (this._TotalSMTPSenderThreadPool.Contains(Thread.CurrentThread) == false)
                {
                    return;
                }
                object[] param = (object[])this._TotalSMTPSenderThreadPool[Thread.CurrentThread];
                // Set before any event, so OnJobStarted, OnProgress, OnError and OnJobCompleted
                // all see this thread's ID.
                JobID = "Thread: " + Thread.CurrentThread.ManagedThreadId;

                // raise event prior to send
                this.OnJobStarted(JobID, (string[])param[0]);
                SendMessages_SeriesDynamic((string[])param[0], (string)param[1], (Stream)param[2]);
            }
            catch (Exception ex)
            {
                // Exceptions are only written to the console, so one failing group doesn't stop
                // the others.
                System.Console.WriteLine(ex.ToString());
            }
            finally
            {
                // Always leaves the pool, otherwise the throttle and the final wait in the
                // coordinating thread would never end.
                RemoveThreadFromPool(Thread.CurrentThread);
            }
        }

        /// <summary>
        /// Removing an absent thread does nothing.
        /// </summary>
        private void RemoveThreadFromPool(Thread t)
        {
            lock (this._TotalSMTPSenderThreadPool)
            {
                if (this._TotalSMTPSenderThreadPool.ContainsKey(t) == false)
                {
                    return;
                }

                this._TotalSMTPSenderThreadPool.Remove(t);
            }
        }
        #endregion

        #region SMTP session for one group of recipients
        /// <summary>
        /// Sends given messages.
        /// </summary>
        /// <param name="_strRecipientList">Message recipients.</param>
        /// <param name="from">Sender email address.</param>
        /// <param name="message">Mime message.</param>
        /// <remarks>This method blocks until all messages have been sent.</remarks>
        private bool SendMessages_SeriesDynamic(string[] _strRecipientList, string from, Stream message)
        {
            // Stays empty on success, so JobCompleted reports no failed recipients; on failure
            // Error is raised and the method returns before JobCompleted.
            ArrayList _strRecipientArrayList_DoNotSend = new ArrayList();

            // One session at a time runs on the shared client.
            lock (this._20160809WHNetSMTPClientSession)
            {
            // Any exception from connect through send aborts the group as a whole: Error then
            // lists every recipient of the group.
            try
            {
                if (this._enableAuthenticate)
                {
                    this._20160809WHNetSMTPClientSession.Connect(this._strHostName, this._nPort, this.UseSsl);
                }
                else
                {
                    this._20160809WHNetSMTPClientSession.Connect(this._strHostName, this._nPort, this.UseSsl);
                }

                // EHLO names this machine by LocalHostName.
                this._20160809WHNetSMTPClientSession.Ehlo(this._strLocalHostName);
                // Authentication runs only when both user name and password are non-empty.
                if (this._strUser != null && this._strUser.Length > 0 && this._strPassword != null && this._strPassword.Length > 0)
                {
                    this._20160809WHNetSMTPClientSession.Authenticate(this._strUser, this._strPassword);
                }

                // Declared size is the bytes left in the stream, the whole copy for a MemoryStream
                // made by BeginSend.
                this._20160809WHNetSMTPClientSession.SetSender(from, message.Length - message.Position);

                foreach (string _strReceiptItem_thisHost in _strRecipientList)
                {
                    // Each address is trimmed of surrounding white space before it is added.
                    this._20160809WHNetSMTPClientSession.AddRecipient(_strReceiptItem_thisHost.Trim());
                }

                this._20160809WHNetSMTPClientSession.SendMessage(message);

                this._20160809WHNetSMTPClientSession.Disconnect();
            }
            catch (Exception x)
            {
                try
                {
                    // Best-effort disconnect; its own failure is ignored so the original error is
                    // the one reported.
                    this._20160809WHNetSMTPClientSession.Disconnect();
                }
                catch
                {
                }
                // The error text is the exception's message.
                this.OnError(JobID, MailErrorKind.SMTPErrorType_SendMessage, _strRecipientList, x.Message);
                _strRecipientArrayList_DoNotSend.AddRange(_strRecipientList);
                return false;
            }
            }

            // Raised after the client lock is released, so handlers don't hold up other sessions.
            this.OnJobCompleted(JobID, _strRecipientList, _strRecipientArrayList_DoNotSend);
            return true;
        }
        #endregion

        #region internal helper 2: check whether the SMTP response string contains the desired string
        private bool CheckSMTPResponseCodeContainsTarget(string _strCodeTarget, string response)
        {
            if (response.IndexOf(_strCodeTarget) > -1)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region internal helper 3: check 8 bit content transfer encoding
        private bool check8bitEncoding(Stream _isInputEMailBufferSourceContentStream)
        {
            bool result = false;

            long _nTmpCurrentReaderPosition = _isInputEMailBufferSourceContentStream.Position;

            TextReader tr = new StreamReader(_isInputEMailBufferSourceContentStream);
            string _sOneLine = tr.ReadLine();

            while (_sOneLine != null)
            {
                if (_sOneLine.ToUpper().IndexOf("CONTENT-TR") > -1)
                {
                    if (_sOneLine.ToUpper().IndexOf("8BIT") > -1)
                    {
                        result = true;
                        break;
                    }
                }
                _sOneLine = tr.ReadLine();
            }

            _isInputEMailBufferSourceContentStream.Position = _nTmpCurrentReaderPosition;

            return result;
        }
        #endregion

        #region SMTP user name
        public string UserName
        {
            get { return this._strUser; }
            set { this._strUser = value; }
        }
        #endregion
        #region SMTP password
        public string Password
        {
            get { return this._strPassword; }
            set { this._strPassword = value; }
        }
        #endregion

        #region local host name
        public string LocalHostName
        {
            get { return this._strLocalHostName; }
            set {
                // Empty values are ignored and the old name is kept; a null value throws on
                // Length.
                if (value.Length > 0)
                {
                    this._strLocalHostName = value;
                }
            }
        }
        #endregion
        #region SMTP host / server
        public string Host
        {
            get { return this._strHostName; }
            set { this._strHostName = value; }
        }
        #endregion

        #region extra recipients
        public string[] ExtraRecipients
        {
            get { return this._emailDataArray; }
            set { this._emailDataArray = value; }
        }
        #endregion
        #region secure connect
        public bool SecureConnect
        {
            get { return this._enableAuthenticate; }
            set { this._enableAuthenticate = value; }
        }
        #endregion
        #region SMTP port
        public int Port
        {
            get { return this._nPort; }
            set { this._nPort = value; }
        }
        #endregion
        #region SSL
        public bool UseSsl
        {
            get { return this._useSsl; }
            set { this._useSsl = value; }
        }
        #endregion
        #region max number of sender threads
        /// <summary>
        /// Values below 1 become 1: 0 or -5 gives 1.
        /// </summary>
        public int MaxThreads
        {
            get { return this._poolSize; }
            set
            {
                if (value < 1)
                {
                    this._poolSize = 1;
                }
                else
                {
                    this._poolSize = value;
                }
            }
        }
        #endregion
        #region internal messaging
        /// <summary>
        /// Internal errors.
        /// </summary>
        public SendErrorEventArgs[] Errors
        {
            // Returns a new array each call, a snapshot of errors recorded so far.
            get
            {
                SendErrorEventArgs[] errors = new SendErrorEventArgs[this._error.Count];
                this._error.CopyTo(errors);

                return errors;
            }
        }
        #endregion
        #region enabled
        public bool Enabled
        {
            get { return this._enabled; }
            set { this._enabled = value; }
        }
        #endregion
        #region IsBusy
        /// <summary>
        /// Gets if any SMTP sender is busy.
        /// </summary>
        public bool IsBusy
        {
            // True while any sender thread is still registered; synchronous Send doesn't count.
            get
            {
                if (this._TotalSMTPSenderThreadPool.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the number of running sender threads.
        /// </summary>
        public int GetJobCount()
        {
            if (this._TotalSMTPSenderThreadPool == null)
            {
                return 0;
            }
            return this._TotalSMTPSenderThreadPool.Count;
        }

        /// <summary>
        /// With a null dispatcher, events are raised directly on the sending thread.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return this._dispatcher; }
            set { this._dispatcher = value; }
        }
        #endregion

        #region event raisers
        /// <summary>
        /// Fills JobID from the current thread before marshalling, because on the dispatcher thread
        /// the per-thread JobID would be that thread's own; Invoke re-enters this method there and
        /// blocks the sender until handlers return.
        /// </summary>
        protected void OnProgress(object sender, PartOfMessage_EventArgs e)
        {
            if (string.IsNullOrEmpty(e.JobID))
                e.JobID = JobID;
            if (this._dispatcher == null || this._dispatcher.CheckAccess())
            {
                if (this.Progress != null)
                {
                    this.Progress(this, e);
                }
            }
            else
            {
                this._dispatcher.Invoke(new Action<object, PartOfMessage_EventArgs>(OnProgress), this, e);
            }
        }

        /// <summary>
        /// Raises the JobStarted event.
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="recipients"></param>
        protected void OnJobStarted(string jobID, string[] recipients)
        {
            // Does nothing without a subscriber; otherwise re-enters itself on the dispatcher
            // thread when called from another thread.
            if (this.JobStarted != null)
            {
                if (this._dispatcher == null || this._dispatcher.CheckAccess())
                {
                    this.JobStarted(
                        this,
                        new SendJob_EventArgs(jobID, recipients, this._strHostName));
                }
                else
                {
                    this._dispatcher.Invoke(new Action<string, string[]>(OnJobStarted), jobID, recipients);
                }
            }
        }

        /// <summary>
        /// Raises the JobCompleted event.
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="recipients"></param>
        /// <param name="failTo"></param>
        protected void OnJobCompleted(string jobID, string[] recipients, System.Collections.ArrayList failTo)
        {
            if (this.JobCompleted != null)
            {
                // Failed recipients are handed to handlers as a string array.
                string[] failedRecipients = new string[failTo.Count];
                failTo.CopyTo(failedRecipients);

                if (this._dispatcher == null || this._dispatcher.CheckAccess())
                {
                    this.JobCompleted(
                        this,
                        new SendJob_EventArgs(jobID, recipients, failedRecipients, this._strHostName));
                }
                else
                {
                    // Passes the original ArrayList, so the copy is made again on the dispatcher
                    // thread.
                    this._dispatcher.Invoke(new Action<string, string[], ArrayList>(OnJobCompleted), jobID, recipients, failTo);
                }
            }
        }
        private void OnMailServerAllOutboxThreadFinished()
        {
            if (this.Finished != null)
            {
                this.Finished(this, new EventArgs());
            }
        }
        /// <summary>
        /// Called when error has occured.
        /// </summary>
        protected void OnError(string jobID, MailErrorKind type, string[] recipients, string errorText)
        {
            // Errors are recorded in Errors only when Error has a subscriber, and only on the
            // dispatcher thread.
            if (this.Error != null)
            {
                if (this._dispatcher == null || this._dispatcher.CheckAccess())
                {
                    SendErrorEventArgs error = new SendErrorEventArgs(type, recipients, errorText, jobID);
                    this._error.Add(error);

                    this.Error(this, error);
                }
                else
                {
                    this._dispatcher.Invoke(new Action<string, MailErrorKind, string[], string>(OnError), jobID, type, recipients, errorText);
                }
            }
        }

        /// <summary>
        /// Reports the progress of email sending.
        /// </summary>
        public event ProgressEventHandler Progress;
        /// <summary>
        /// Occurs when a sender thread starts its job.
        /// </summary>
        public event SendJobCompletedHandler JobStarted;
        /// <summary>
        /// Occurs when a job has been sent.
        /// </summary>
        public event SendJobCompletedHandler JobCompleted;
        /// <summary>
        /// Occurs when sending fails.
        /// </summary>
        public event SendErrorEventHandler Error;
        /// <summary>
        /// Occurs when all sender threads have finished.
        /// </summary>
        public event EventHandler Finished;
        /// <summary>
        /// Occurs when the SMTP session log is written.
        /// </summary>
        public event LogEventHandler SessionLog;
        #endregion
    }

    /// <summary>
    /// Holds one failed send: kind, recipients, message text and the job ID of the thread that
    /// failed.
    /// </summary>
    public class SendErrorEventArgs
    {
        private MailErrorKind _type = MailErrorKind.SMTPErrorType_SendMessage;
        private string[] _recipients = null;
        private string _text = "";
        private string _jobID = "";

        public SendErrorEventArgs(MailErrorKind errorType, string[] affectedEmails, string errorText, string jobID)
        {
            this._type = errorType;
            this._recipients = affectedEmails;
            this._text = errorText;
            this._jobID = jobID;
        }

        public MailErrorKind ErrorType
        {
            get { return this._type; }
        }
        public string[] AffectedRecipients
        {
            get { return this._recipients; }
        }
        public string ErrorText
        {
            get { return this._text; }
        }
        public string JobID
        {
            get { return this._jobID; }
        }
    }
}
