/*
 * Runs a batch of file-system node records through an ordered list of node processors, using two
 * serializable classes to carry the batch state and the settings for each handler.
 * VShellFileProcessPipeline implements the processor interface itself, so startup, context setup,
 * load, save, teardown and batch enter and exit are handed on to every handler in
 * _enumProcessHandlers, in list order. Process gives each handler in turn the records still
 * pending and takes back the records that handler changed. It drops the records marked completed
 * or failed, and after a handler's last pass it marks the remaining records in progress, or
 * completed after the final handler. Host events come back through the pipeline's own On* methods
 * to delegates on the Host adaptor, so Host and the handler list must both be set before these
 * calls.
 */
using System;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Collections.Generic;
using GarreLix.FileSystem;
using GarreLix.FileSystem.VShell.Plugins; //FileSysNodeSetInfo  ProcessInstruction
using System.Runtime.Remoting.Lifetime;

namespace GarreLix.FileSystem.VShell.Plugins
{
    /// <summary>
    /// State of one batch, passed by value because the class is serializable. Process sets
    /// CurrentHandler to each handler's Name before calling that handler, and it finally sets
    /// Status to Completed or Exception.
    /// </summary>
    [Serializable]
    public class FileSysNodeSetInfo
    {
        string _id;
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }
        string _name;
        /// <summary>
        /// Human readable name
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        int _batchIdx;
        public int BatchIndex
        {
            get { return _batchIdx; }
            set { _batchIdx = value; }
        }
        string _currentHandler;
        public string CurrentHandler
        {
            get { return _currentHandler; }
            set { _currentHandler = value; }
        }
		// Last message emitted by Process augmented by any message when subsequent handler threw exceptions
		string _message;
		public string Message
		{
		    get { return _message; }
		    set { _message = value; }
		}
        /// <summary>
        /// A new batch starts as New until Process gives it a final status.
        /// </summary>
        PipelineStatus _status = PipelineStatus.New;
        public PipelineStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }
        IVShellCallbackServer _jobRequest;
        public IVShellCallbackServer JobRequest
        {
            get { return _jobRequest; }
            set { _jobRequest = value; }
        }
    }
    
    /// <summary>
    /// Settings paired with one processor in the pipeline's handler list. Process reads Iterations,
    /// SendPreprocessEvents and SendPostprocessEvents to decide how many passes the handler makes
    /// and which per-record events it may raise.
    /// </summary>
    [Serializable]
    public class ProcessInstruction
    {
        string _processid;
        /// <summary>
        /// Type identifier for the file/folder node processors
        /// </summary>
        public string ProcID
        {
            get { return _processid; }
            set { _processid = value; }
        }
        int _order;
        /// <summary>
        /// {Pre/Post}Process event subscriber order
        /// </summary>
        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }
        /// <summary>
        /// The default is one pass. With zero or a negative value, Process still calls BatchEnter
        /// and BatchExit on the handler, but it never calls the handler's Process and the pending
        /// records keep their status.
        /// </summary>
        int _iterations = 1;
        /// <summary>
        ///Number of passes the handler should make
        /// </summary>
        public int Iterations
        {
            get { return _iterations; }
            set { _iterations = value; }
        }
        bool _sendprebatchevents;
        public bool SendPreBatchEvents
        {
            get { return _sendprebatchevents; }
            set { _sendprebatchevents = value; }
        }
        bool _sendpostbatchevents;
        public bool SendPostBatchEvents
        {
            get { return _sendpostbatchevents; }
            set { _sendpostbatchevents = value; }
        }
        bool _sendprocessevents;
        public bool SendPreprocessEvents
        {
            get { return _sendprocessevents; }
            set { _sendprocessevents = value; }
        }
        bool _sendpostprocessevents;
        public bool SendPostprocessEvents
        {
            get { return _sendpostprocessevents; }
            set { _sendpostprocessevents = value; }
        }
        string _expr;
        public string ContextExpr
        {
            get { return _expr; }
            set { _expr = value; }
        }
        bool _sequentialMandatory = false;
        /// <summary>
        /// true if calling the process handler out of order (as in concurrently)
        /// would result in incorrect behvaiour.
        /// </summary>
        public bool SequentialMandatory
        {
            get { return _sequentialMandatory; }
            set { _sequentialMandatory = value; }
        }
    }
    
    /// <summary>
    /// Because this is a MarshalByRefObject, remote callers get a proxy. The null lease from
    /// InitializeLifetimeService keeps that proxy from expiring while the pipeline is in use.
    /// </summary>
    public class VShellFileProcessPipeline : MarshalByRefObject, IVShellFileNodeProcessor
    {
        //perform pre/post process events, pass per iteration events to the sub pipeline handlers
        public override object InitializeLifetimeService() {return null;}

        /// <summary>
        /// Execution order equals list order. Process returns at once when this is null, but the
        /// other fan-out methods iterate it directly, so it must be assigned before them.
        /// </summary>
        public List<KeyValuePair<ProcessInstruction,IVShellFileNodeProcessor>> _enumProcessHandlers = null;

        /// <summary>
        /// A WeakReference does not keep the adaptor alive, and the getter returns null when Host
        /// was never set or the adaptor has been collected. The On* methods and Process dereference
        /// Host, so it must still be alive when they run.
        /// </summary>
        WeakReference __hWeak = null;//ExportAdaptor
        public ExportAdaptor Host
        {
            get { return __hWeak == null ? null : __hWeak.Target as ExportAdaptor; }
            set { __hWeak = new WeakReference(value);}
        }    
        
        /// <summary>
        /// Process hands this method to each handler as its BatchProcessing delegate, so a
        /// handler's batch events reach Host.BatchProcessing_ through the pipeline.
        /// </summary>
        public void OnBatchProcessing(FileSysNodeSetInfo batch)
        {
            if(Host.BatchProcessing_!=null)
                Host.BatchProcessing_(batch);
        }
        
    	public void OnBatchProcessed(FileSysNodeSetInfo batch)
    	{
            if(Host.BatchProcessed_!=null)
                Host.BatchProcessed_(batch);
    	}
            
    	/// <summary>
    	/// Process gives this to a handler only when its instruction has SendPreprocessEvents set
    	/// and Host has a Processing_ subscriber; OnProcessed works the same way with
    	/// SendPostprocessEvents.
    	/// </summary>
    	public void OnProcessing(FileSysNodeRecord file)
    	{
            if(Host.Processing_!=null)
                Host.Processing_(file);
    	}
           
    	public void OnProcessed(FileSysNodeRecord file)
    	{
            if(Host.Processed_!=null)
                Host.Processed_(file);
    	}
    	
        /// <summary>
        /// The pipeline has no ID of its own: the getter always returns an empty string and the
        /// setter discards the value.
        /// </summary>
        public string ID { get { return ""; } set { } }
        string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        string _summary;
        public string Summary
        {
            get { return _summary; }
            set { _summary = value; }
        }
        public string Description { get; set; }
        public string ErrorMsg { get; set; }
        string _cfgTemplUI;
        public string GUIConfigTemplate
        {
            get { return _cfgTemplUI; }
            set { _cfgTemplUI = value; }
        }
        /// <summary>
        /// The pipeline keeps no context of its own, so these members return fixed empty or null
        /// values and setting a parameter does nothing.
        /// </summary>
        public bool IsContextPersistable{get{ return false; }}
        public bool IsSequentialRequired{get{ return true; }}
        public string ContextExprTemplate{get{ return ""; }}
        public string ContextExpr { get { return ""; }}
        public ContextParamKey[] ContextParams { get { return new ContextParamKey[]{}; } }
        public ValuesInfo ContextParamValues(string paramdesc) { return null; }
        public string[] PresetValuesProviders(string paramdesc) { return null; }
        public void SetContextParamValue(string paramdesc, string value) {}
        /// <summary>
        /// Joins the trace of each handler that has a non-empty trace, each one headed by its
        /// translated Name. For example, handler A with trace "x" and handler B with an empty trace
        /// give "A:=&gt;\r\nx\r\n".
        /// </summary>
        public string ExecutionTrace 
        {
        	get
        	{
	        	string trace="";
	        	string handlerName = null;
	            foreach(KeyValuePair<ProcessInstruction,IVShellFileNodeProcessor> _actor in _enumProcessHandlers)
	            {
                   if(!string.IsNullOrEmpty(_actor.Value.ExecutionTrace))
                   {
                        handlerName = _actor.Value.Name;
                        // Translation works on a local copy, so the handler's own Name stays
                        // unchanged.
                        _actor.Value.TranslateString(ref handlerName);
	            		trace+=handlerName+":=>\r\n" + _actor.Value.ExecutionTrace + "\r\n";
                   }                        	            	
	            }
            	
				return trace;
        	}
        	set
        	{
        		// Only a null or empty value clears the handlers' traces, and any other value is
        		// ignored.
        		if(string.IsNullOrEmpty(value))
		            foreach(KeyValuePair<ProcessInstruction,IVShellFileNodeProcessor> _actor in _enumProcessHandlers)
		            	_actor.Value.ExecutionTrace=null;
        		
        	}
        	
        }

        /// <summary>
        /// Every handler is called and their results are ignored, so the pipeline always reports
        /// true.
        /// </summary>
        public bool? LoadContext(string ID, string cfgXml)
        {
            foreach(KeyValuePair<ProcessInstruction,IVShellFileNodeProcessor> _actor in _enumProcessHandlers)
               _actor.Value.LoadContext(ID,cfgXml);
            return true;
        }

        public void SaveContext(string ID, string cfgXml)
        {
            foreach(KeyValuePair<ProcessInstruction,IVShellFileNodeProcessor> _actor in _enumProcessHandlers)
               _actor.Value.SaveContext(ID,cfgXml);
        }
        
        /// <summary>
        /// Stops at the first handler that returns false, so the handlers after it are not started.
        /// A null result counts as success, and an empty list returns true.
        /// </summary>
        public bool? Startup(IVShellCallbackServer cbserver,string hostid,string consoleconfigXml)
        {
            bool? outcome;
            
            foreach(KeyValuePair<ProcessInstruction,IVShellFileNodeProcessor> _actor in _enumProcessHandlers)
            {
               outcome =_actor.Value.Startup(cbserver,hostid,consoleconfigXml);
	            if(outcome.HasValue && !outcome.Value)
	            	return false;
            }
            return true;
        }

        /// <summary>
        /// Same rule as Startup: the first explicit false ends the loop and returns false, while
        /// null or true moves on to the next handler.
        /// </summary>
        public bool? SetupContext(string contextexpr)
        {      	
            bool? outcome;
            foreach(KeyValuePair<ProcessInstruction,IVShellFileNodeProcessor> _actor in _enumProcessHandlers)
            {
	            outcome = _actor.Value.SetupContext(contextexpr);
	            
	            if(outcome.HasValue && !outcome.Value)
	            	return false;
            }
            return true;            
        }
        
        /// <summary>
        /// Pipeline is entered.      
        /// </summary>
        public void BatchEnter(FileSysNodeSetInfo batch)
        {
            // The host's batch event fires before the handlers enter. BatchExit does the reverse,
            // so the host events bracket the handlers.
            if(Host.BatchProcessing_!=null)
                Host.BatchProcessing_(batch);
        	
            foreach(KeyValuePair<ProcessInstruction,IVShellFileNodeProcessor> _actor in _enumProcessHandlers)
            	_actor.Value.BatchEnter(batch);
        }
        
        public void TearDown()
        {
            foreach(KeyValuePair<ProcessInstruction,IVShellFileNodeProcessor> _actor in _enumProcessHandlers)
               _actor.Value.TearDown();        	
        }
        
        /// <summary>
        /// Pipeline is exited.      
        /// </summary>        
        public void BatchExit(FileSysNodeSetInfo batch)
        {
            foreach(KeyValuePair<ProcessInstruction,IVShellFileNodeProcessor> _actor in _enumProcessHandlers)
            	_actor.Value.BatchExit(batch);
            
            if(Host.BatchProcessed_!=null)
                Host.BatchProcessed_(batch);

        }        
        

        /// <summary>
        /// The pipeline has no strings of its own to translate, so the reference is left unchanged.
        /// </summary>
        public void TranslateString(ref string stringInConfigFile)
        {
        }

        /// <summary>
        /// The clone is a new, empty pipeline with no handlers, host, name or summary.
        /// </summary>
        public IVShellExtension Clone(){  return new VShellFileProcessPipeline(); }

        #region events
        FileProcessHandler _processHandler;
        public FileProcessHandler Processing
        {
            get { return _processHandler; }
            set { _processHandler = value; }
        }

        FileProcessHandler _postprocessHandler;
        public FileProcessHandler Processed
        {
            get { return _postprocessHandler; }
            set { _postprocessHandler = value; }
        }

        FileBatchHandler _batchHandler;
        public FileBatchHandler BatchProcessing
        {
            get { return _batchHandler; }
            set { _batchHandler = value; }
        }

        FileBatchHandler _postbatchHandler;
        public FileBatchHandler BatchProcessed
        {
            get { return _postbatchHandler; }
            set { _postbatchHandler = value; }
        }
        
        /// <summary>
        /// Process sets this when it ends, on both success and failure.
        /// </summary>
        FileSysNodeSetInfo _batchInfo;
        public FileSysNodeSetInfo BatchInfo
		{ 
			get{ return _batchInfo; }
			set{ _batchInfo=value; }
		}

        FileSysNodeRecord[] _filesInfo;
        public FileSysNodeRecord[] NodesInfo
		{ 
			get{ return _filesInfo; }
			set{ _filesInfo=value; }
		}
        
        #endregion        
        public void Process(FileSysNodeRecord[] files, FileSysNodeSetInfo batch)
        {
            // With no handler list, no events fire and the batch status is left as it was.
            if(_enumProcessHandlers==null)
                return;

            // NodesInfo is the caller's own array, so when the loop below replaces records in it,
            // the caller sees those replacements.
            this.NodesInfo = files;
            // The working copy shrinks as records complete or fail, so later handlers and later
            // passes receive only the records that are left.
            List<FileSysNodeRecord> _pendingList = new List<FileSysNodeRecord>(files);            
            int i,j;
            // The host batch event fires once, before any handler runs.
            OnBatchProcessing(batch);
            for (i = 0; i < _enumProcessHandlers.Count; i++)
            {     
                KeyValuePair<ProcessInstruction,IVShellFileNodeProcessor> _actor = _enumProcessHandlers[i];
            	
                Trace.WriteLine("Process by "+_actor.Value.Name);
                
                try
                {
                    // The delegates are set again for every handler on every run. Batch events
                    // pass on only when Host has a subscriber, and per-record events also need the
                    // instruction flag; otherwise they are set to null so that delegates from an
                    // earlier run are cleared.
                    if (Host.BatchProcessing_ != null)
                        _actor.Value.BatchProcessing = new FileBatchHandler(OnBatchProcessing);
                    else
                        _actor.Value.BatchProcessing = null;

                    if (Host.BatchProcessed_ != null)
                        _actor.Value.BatchProcessed = new FileBatchHandler(OnBatchProcessed);
                    else
                        _actor.Value.BatchProcessed = null;

                    if (_actor.Key.SendPreprocessEvents && Host.Processing_ != null)
                        _actor.Value.Processing = new FileProcessHandler(OnProcessing);
                    else
                        _actor.Value.Processing = null;

                    if (_actor.Key.SendPostprocessEvents && Host.Processed_ != null)
                        _actor.Value.Processed = new FileProcessHandler(OnProcessed);
                    else
                        _actor.Value.Processed = null;

                    
                    // This is set before the handler runs, so if it throws, the batch still names
                    // the handler that failed.
                    batch.CurrentHandler = _actor.Value.Name;
                    _actor.Value.BatchEnter(batch);

                    for (j = 0; j < _actor.Key.Iterations; j++)
                    {                                                    
                        // Each pass gets a fresh array, so the handler cannot change the pending
                        // list directly.
                        _actor.Value.Process(_pendingList.ToArray(), batch);                        
                        
                        // copy status: a handler that the scanner made in the plug-in domain changes
                        // copies of the records, so its records take the place of the pipeline's,
                        // in NodesInfo and in the pending list, before they are checked below.
                        foreach(FileSysNodeRecord _node in _actor.Value.NodesInfo)
                        {
                        	// Matching is by ID, and every entry with that ID is replaced.
                        	for(int k=0; k < NodesInfo.Length; k++)
                        	{
                        		if(_node.ID == NodesInfo[k].ID) NodesInfo[k] = _node;
                        	}
                        	int p = _pendingList.FindIndex(n => n.ID == _node.ID);
                        	if(p != -1) _pendingList[p] = _node;
                        }

                        foreach(FileSysNodeRecord _node in _pendingList.ToArray())
                        {
                            if(_node.Status==PipelineStatus.Completed)
                            {
                                Trace.WriteLine("    finished processing '"+_node.Name+"'.");
                                // The loop walks a copy, so Remove is safe here; continuing skips
                                // the status update below for this node.
                                _pendingList.Remove(_node);
                                continue;
                            }
                            
                            if(_node.Status==PipelineStatus.Exception)
                            {
                                Trace.WriteLine("    failed to handle '"+_node.Name+"'.");
                                _pendingList.Remove(_node);
                                continue;
                            }

							// Records are marked only after a handler's last pass. For example,
							// with two handlers at two passes each, the survivors become
							// Inprogress after pass 1 of handler 0 and Completed after pass 1 of
							// handler 1, while a record a handler marks Completed earlier is
							// dropped and skips the later handlers.
							if( j == _actor.Key.Iterations-1)
                            _node.Status = i < _enumProcessHandlers.Count-1 ? PipelineStatus.Inprogress : PipelineStatus.Completed;
                        }                        
                    }
                    
                    _actor.Value.BatchExit(batch);
                }
                catch (Exception ex)
                {
                    // Any exception during a handler's wiring, enter, passes or exit ends the
                    // whole run. The remaining handlers are skipped, the failing handler gets no
                    // BatchExit call, and the host receives no BatchProcessed event.
                    batch.Status = PipelineStatus.Exception;
                    batch.Message = GetErrMsg(ex);
					// Each inner exception is appended after a separator line, so the message
					// holds the whole exception chain.
					ex = ex.InnerException;
					while(ex != null)
					{
                       batch.Message += "========  *************    =======\r\n"+   GetErrMsg(ex);
						ex = ex.InnerException;
					}                    
                    BatchInfo = batch;
                    return;
                }
            }
            
            // This is reached only when every handler finished without an exception, and only then
            // does the host batch-processed event fire.
            batch.Status = PipelineStatus.Completed;
            BatchInfo = batch;
            
            OnBatchProcessed(batch);
        }
		
		/// <summary>
		/// Builds four CRLF-terminated lines: the exception's type name, message, source and stack
		/// trace.
		/// </summary>
		string GetErrMsg(Exception ex)
		{
			string ex_info = ex.GetType().FullName +"\r\n";
            ex_info += ex.Message + "\r\n";
            ex_info += ex.Source + "\r\n";
            ex_info += ex.StackTrace + "\r\n";
            return ex_info;
		}
		
        /// <summary>
        /// BeginInvoke runs Process on a thread-pool thread and captures batch in the lambda. When
        /// the call finishes, the completion lambda calls completed with null if a callback was
        /// given, and clientparam is passed only as the async state.
        /// </summary>
        public void ProcessAsync(FileSysNodeRecord[] files, FileSysNodeSetInfo batch,FileProcessFinishedAsyncCallback completed,object clientparam)        
        {
            FileBlockProcessHandler pm = p=>Process(p,batch);
            pm.BeginInvoke(files,(ar)=>{if(completed!=null) completed(null);},clientparam);           
        }

    }//VShellFileProcess

}//namespace
