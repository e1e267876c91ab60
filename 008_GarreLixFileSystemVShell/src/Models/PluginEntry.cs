namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// A plug-in placed on a node set: the copy of a PluginTemplate (PluginTemplate.CopyTo) with the context
    /// loaded for one file and its place in the set's run order.
    /// </summary>
    public class PluginEntry : PluginTemplate
    {
        public string ContextExpr { get; set; }
        public bool IsContextPersistable { get; set; }
        public int Order { get; set; }
    }
}
