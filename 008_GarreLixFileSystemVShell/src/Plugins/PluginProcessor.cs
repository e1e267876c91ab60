using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GarreLix.FileSystem.VShell.Plugins
{
    /// <summary>
    /// The plug-in host's processing thread (PluginLoader.processor), started by PluginLoader once
    /// the plug-in domain's adaptor is set up. The shell hands it the records its data providers
    /// have finished (Process); the thread takes every record that came in since its last pass as
    /// one node set and runs it through the adaptor's pipeline (the processors that
    /// ExportAdaptor.SetupProcessing chained). The pipeline works on copies in the plug-in domain,
    /// so each record's outcome (status and message, matched by ID) is written back onto the record
    /// handed in; a set the adaptor cannot run (no pipeline set up, the domain unloaded) leaves its
    /// records failed with the reason. A record the shell withdraws (Fail) before the thread has
    /// taken it is not run.
    /// </summary>
    public class __317154315
    {
        private readonly List<FileSysNodeRecord> pending = new List<FileSysNodeRecord>();
        private Thread worker = null;
        private int batchIndex = 0;

        public void Start()
        {
            lock (pending)
            {
                if (worker != null)
                    return;
                worker = new Thread(Run);
                worker.IsBackground = true;
                worker.Name = "plugin-processor";
                worker.Start();
            }
        }

        public void Process(FileSysNodeRecord record)
        {
            lock (pending)
            {
                pending.Add(record);
                Monitor.Pulse(pending);
            }
        }

        public void Fail(FileSysNodeRecord record)
        {
            lock (pending)
                pending.Remove(record);
        }

        private void Run()
        {
            while (true)
            {
                FileSysNodeRecord[] nodes;
                lock (pending)
                {
                    while (pending.Count == 0)
                        Monitor.Wait(pending);
                    nodes = pending.ToArray();
                    pending.Clear();
                }
                FileSysNodeSetInfo batch = new FileSysNodeSetInfo();
                batch.ID = Guid.NewGuid().ToString();
                batch.BatchIndex = batchIndex++;
                try
                {
                    PluginLoader.adaptor.ProcessFileSet(nodes, batch);
                    FileSysNodeRecord[] results = PluginLoader.adaptor.NodesInfo;
                    foreach (FileSysNodeRecord node in nodes)
                    {
                        FileSysNodeRecord result = results.FirstOrDefault(r => r.ID == node.ID);
                        if (result != null)
                        {
                            node.Status = result.Status;
                            node.Message = result.Message;
                        }
                    }
                }
                catch (Exception ex)
                {
                    foreach (FileSysNodeRecord node in nodes)
                    {
                        node.Status = PipelineStatus.Exception;
                        node.Message = ex.Message;
                    }
                }
            }
        }
    }
}
