/*
 * Relays file-processing notifications to subscribers through an object that can cross remoting
 * boundaries. It covers per-file start and completion, batch updates and completion, and an
 * async-finished callback. Each public event keeps its handlers in a private delegate field, and a
 * matching Raise method invokes that delegate. Per-file events are dispatched asynchronously, one
 * handler at a time, while the others call their subscribers synchronously on the raising thread.
 * Raising an event with no subscribers does nothing.
 */
using System;

namespace GarreLix.FileSystem.VShell.Plugins
{
    public class FileOperationNotifier : MarshalByRefObject
    {
        private FileProcessHandler pre = null;
        private FileProcessHandler post = null;
        /// <summary>
        /// before backs FileBatchUpdated and after backs FileBatchCompleted.
        /// </summary>
        private FileBatchHandler before = null;
        private FileBatchHandler after = null;
        private FileProcessFinishedAsyncCallback done = null;

        public override object InitializeLifetimeService()
        {
            // A null lifetime service gives the remoted object an unlimited lease, so remoting
            // does not disconnect it while proxies still reference it.
            return null;
        }

        public event FileProcessHandler FileProcessStarted
        {
            add { this.pre += value; }
            remove { this.pre -= value; }
        }

        public event FileProcessHandler FileProcessCompleted
        {
            add { this.post += value; }
            remove { this.post -= value; }
        }

        public event FileBatchHandler FileBatchUpdated
        {
            add { this.before += value; }
            remove { this.before -= value; }
        }

        public event FileBatchHandler FileBatchCompleted
        {
            add { this.after += value; }
            remove { this.after -= value; }
        }

        public event FileProcessFinishedAsyncCallback FileProcessAsyncFinished
        {
            add { this.done += value; }
            remove { this.done -= value; }
        }

        public void RaiseFileBatchCompleted(FileSysNodeSetInfo setInto)
        {
            // Runs synchronously; if one handler throws, the handlers after it do not run and the
            // exception reaches the caller.
            if (this.after != null)
                this.after(setInto);

        }
        public void RaiseFileBatchUpdated(FileSysNodeSetInfo setInto)
        {
            if (this.before != null)
                this.before(setInto);
        }

        /// <summary>
        /// Per-file handlers each run asynchronously through BeginInvoke; the caller does not wait
        /// for them.
        /// </summary>
        public void RaiseFileProcessStarted(FileSysNodeRecord e)
        {
            // Delegate BeginInvoke works only on a single-target delegate, so each subscriber is
            // started separately; no callback is passed and EndInvoke is not called, so handler
            // results and exceptions are not collected here.
            if (this.pre != null)
                foreach (FileProcessHandler h in this.pre.GetInvocationList())
                    h.BeginInvoke(e, null, null);
        }

        public void RaiseFileProcessCompleted(FileSysNodeRecord e)
        {
            if (this.post != null)
                foreach (FileProcessHandler h in this.post.GetInvocationList())
                    h.BeginInvoke(e, null, null);
        }

        public void RaiseFileProcessAsyncFinished(IAsyncResult e)
        {
            if (this.done != null)
                this.done(e);
        }

    }
}
