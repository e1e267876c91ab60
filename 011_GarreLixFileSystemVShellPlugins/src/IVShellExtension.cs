/*
 * Declares the contract for virtual-file-system plugins: descriptive members, a context expression
 * built from keyed parameters whose selectable values feed the UI, behavioral flags, and lifecycle
 * methods from Startup to TearDown. IVShellCallbackServer is the host side that a plugin receives
 * in Startup, offering database directories, annotations, set kinds and value queries.
 */
namespace GarreLix.FileSystem.VShell.Plugins
{
    using 
    GarreLix.Code;
    using System.CodeDom.Compiler;
    /// <summary>
    /// 基本接口，定义虚拟文件系统插件接口规范。 
    /// </summary>
    public interface IVShellExtension : GarreLix.Code.IIdentifiable
    {

        #region Properties 
        /// <summary>
        /// ExportAdaptor puts this name into its context-error message.
        /// </summary>
        string Name { get; set; }
        string Summary { get; set; }
        string Description { get; set; }
        #region Context Related
        /// <summary>
        /// 上下文抽象表达式模板，例如：'DBServerSet:{0}|DBServerDatabaseSet:{1}|PlanID:{3}'
        ///</summary>
        string ContextExprTemplate { get;  }
        /// <summary>
        /// 当前上下文抽象表达式，例如：'DBServerSet:222652679|DBServerDatabaseSet:1954958991|PlanID:129262384'
        /// </summary>
        string ContextExpr { get;  }
        /// <summary>
        /// 获取构成上下文抽象表达式的各个属性的键名
        /// </summary>
        ContextParamKey[] ContextParams { get;  }
        /// <summary>
        /// 获取各个属性的可选择值(在UI界面填充下拉列表用)
        /// </summary>
        /// <returns>属性的值的数组</returns>
        ValuesInfo ContextParamValues(string key);
        /// <summary>
        /// 最后上一次处理时遇到的异常信息，如果为null，表示没有出现异常。
        /// </summary>
        string ErrorMsg { get; set; }
        #endregion
        #region BehavioralFlags
        /// <summary>
        /// 是否是上下文抽象表达式从ContextParams中获取属性值需要对属性值进行可持久化。
        /// </summary>
        bool IsContextPersistable { get; }
        /// <summary>
        /// 是否必须从FirstFile到LastFile依次调用Process方法处理。
        /// </summary>
        bool IsSequentialRequired { get; }
        #endregion
        #endregion
        #region Methods 
        bool? Startup(IVShellCallbackServer cbserver, string sessionId, string options);
        /// <summary>
        /// ExportAdaptor treats only false as failure; null and true both let setup continue.
        /// </summary>
        bool? SetupContext(string contextexpr);
        /// <summary>
        /// LoadContext and SaveContext are both keyed by an ID and a set ID; only loading reports a
        /// result.
        /// </summary>
        bool? LoadContext(string ID, string setID);
        void SaveContext(string ID, string setID);
        void TearDown();
        void TranslateString(ref string str);
        IVShellExtension Clone();
        #endregion
    }
    /// <summary>
    /// ExportAdaptor.SetupProcessing passes this on to pipeline.Startup together with the session
    /// ID and options.
    /// </summary>
    public interface IVShellCallbackServer
    {
        #region Properties
        string CurrentDirectory(string ID);
        string VFSDBDir();
        string VFSFileDB();
        string VFSFolderDB();
        string VFSDBIndexDir();
        string[] LoadAnnotations(string ID);
        string SetKind(string ID);        
        string BackupDomainCategory();
        #endregion
        #region Methods
        /// <summary>
        /// Returns the value as object and its error text through the out parameter, so callers
        /// must cast the value and check both.
        /// </summary>
        object QueryValue(string key, QueryValueType valueType, object arg, out string error);
        void SyncDBUpdateStatus(string[] ids, bool updated);
        BackupDomainMap DomainDirectory(string @ID, string domainName);
        #endregion
    }
}
