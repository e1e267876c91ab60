/*
 * Defines the callback signatures and the file-node processor contract that ExportAdaptor finds by
 * ID and drives through its pipeline. The contract adds per-file and per-batch hooks and batch
 * enter, exit and process calls to IVShellExtension.
 */
namespace GarreLix.FileSystem.VShell.Plugins
{
    using System;
    using GarreLix.Code;
    public delegate void FileProcessHandler(FileSysNodeRecord file);
    public delegate void FileBatchHandler(FileSysNodeSetInfo batch);
    public delegate void FileProcessFinishedAsyncCallback(IAsyncResult result);
  
    /// <summary>
    /// ExportAdaptor wraps ProcessFileSet in this signature so it can call BeginInvoke on it.
    /// </summary>
    public delegate void FileBlockProcessHandler(FileSysNodeRecord[] files);

    public interface IVShellFileNodeProcessor : IVShellExtension, IIdentifiable
    {
        #region Properties 
        FileProcessHandler Processing { get; set; }
        FileProcessHandler Processed { get; set; }
        FileBatchHandler BatchProcessing { get; set; }
        FileBatchHandler BatchProcessed { get; set; }
        FileSysNodeSetInfo BatchInfo { get; set; }
        FileSysNodeRecord[] NodesInfo { get; set; }
        string ExecutionTrace { get; set; }
        #endregion
        #region Methods 
        void BatchEnter(FileSysNodeSetInfo batch);
        void BatchExit(FileSysNodeSetInfo batch);
        void Process(FileSysNodeRecord[] files, FileSysNodeSetInfo batch);
        void ProcessAsync(FileSysNodeRecord[] files, FileSysNodeSetInfo batch, FileProcessFinishedAsyncCallback completed, object state);
        #endregion
    }
}
