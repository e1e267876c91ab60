using System;
using System.Collections.Generic;
using System.Windows;

namespace GarreLix.FileSystem.VShell.Plugins
{
 #region "Mount Point Option Structure"

 /// <summary>
 /// One named, typed option. Options is never set by these constructors, and Tooltip is set only by
 /// the five-argument constructor.
 /// </summary>
 [Serializable]
 public class ContextParamKey
 {
  public ContextParamKey() { }
  public ContextParamKey(string name, string type, bool optional, string def) { Name = name; this.Type = type; this.IsOptional = optional; this.DefaultExpr = def; }
  public ContextParamKey(string name, string type, bool optional, string def, string tip) { Name = name; this.Type = type; this.IsOptional = optional; this.DefaultExpr = def; Tooltip = tip; }
  public string Type;
  public string Name;
  public string[] Options;
  public string Tooltip;
  public bool IsOptional;
  public string DefaultExpr;
 }

 [Serializable]
 public class ValueListInfo
 {
  /// <summary>
  /// Defaults to true, including after the parameterless constructor.
  /// </summary>
  public bool Expandible = true;
  public string[] List { get; set; }

  public ValueListInfo() { }
  public ValueListInfo(string[] values, bool expand) { List = values; this.Expandible = expand; }
 }

 [Serializable]
 /// <summary>
 /// How a context parameter's values are had. NONE is None under the plug-ins control's name; List
 /// (a list of values) and Delimiter (values the plug-in's script host gives and takes by key) are the
 /// kinds the control loads (our choice of place: after the first ones, whose numbers stay).
 /// </summary>
 public enum OptionDeferredLoadType { None, Server, Client, Service, List, Delimiter, NONE = None }

 [Serializable]
 public class ValuesInfo
 {
  public string DefaultValue { get; set; }
  public ValueListInfo ValueList { get; set; }
  public OptionDeferredLoadType LoadType = OptionDeferredLoadType.None;
 }

 #endregion

 #region "Pipeline Activity mapping In and Outs"

 [Serializable]
 public class FileNodeMap
 {
  public string From;
  public List<string> To;
 }

 [Serializable]
 public class ProcessLog
 {
  public string Message;
  /// <summary>
  /// Holds UTC ticks (100 ns units) taken when the entry is constructed.
  /// </summary>
  public long Time = DateTime.UtcNow.Ticks;
 }

 [Serializable]
 public enum PipelineStatus { Unknown, New, Inprogress, Completed, Exception }

 [Serializable]
 /// <summary>
 /// What a plug-in asks the shell for. Version is BackupVersion under the name the shell's callback server
 /// answers it by (one value).
 /// </summary>
 public enum QueryValueType { BackupVersion, Version = BackupVersion }

 /// <summary>
 /// A new record starts with Status New, empty OutputMaps and Logs, and IsReturnOut false. The
 /// setters accept null, which replaces these defaults.
 /// </summary>
 [Serializable]
 public class FileSysNodeRecord
 {
  public string ID { get; set; }
  public string Name { get; set; }
  public string Mime { get; set; }
  public List<FileNodeMap> OutputMaps
  {
   get
   {
    return _outputMaps;
   }

   set
   {
    _outputMaps = value;
   }
  }
  public Dictionary<string, List<ProcessLog>> Logs
  {
   get
   {
    return _logs;
   }
   set
   {
    _logs = value;
   }
  }

  /// <summary>
  /// No default is assigned, so this stays 0 unless set, unlike ProcessLog.Time.
  /// </summary>
  public long Time { get; set; }
  public bool IsFolder { get; set; }
  public bool IsReturnOut
  {
   get
   {
    return _isRetheaded;
   }
   set
   {
    _isRetheaded = value;
   }
  }
  public PipelineStatus Status
  {
   get
   {
    return _status;
   }
   set
   {
    _status = value;
   }
  }
  public string Message { get; set; }
  public string ObjExpr { get; set; }

  private List<FileNodeMap> _outputMaps = new List<FileNodeMap>();
  private Dictionary<string, List<ProcessLog>> _logs = new Dictionary<string, List<ProcessLog>>();
  private bool _isRetheaded = false;
  PipelineStatus _status = PipelineStatus.New;
 }
 #endregion
}
