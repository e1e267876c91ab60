using System;

namespace GarreLix.Assemblies
{
    public partial class PluginDescriptor
    {
        /// <summary>
        /// The plug-in's instance in the plug-in domain, under the name 008's plug-ins control reads it
        /// by (it tests it for IVShellExtension and ScriptHost, as PluginTemplate tests RemoteInstance).
        /// </summary>
        public MarshalByRefObject __1158775514
        {
            get { return RemoteInstance; }
            set { RemoteInstance = value; }
        }
    }
}

namespace GarreLix.Code
{
    /// <summary>
    /// A plug-in that keeps values of its context parameters by key, as 008's plug-ins control uses it
    /// for a parameter whose values load by delimiter: _430996514 hands it the value read for a key,
    /// __1133396907 asks it for the values a key may take (null when it has none). Implemented by the
    /// plug-ins; it lives in the plug-in domain, so it is a MarshalByRefObject.
    /// </summary>
    public abstract class ScriptHost : MarshalByRefObject
    {
        public abstract void _430996514(string key, string value);

        public abstract object __1133396907(string key);
    }
}
