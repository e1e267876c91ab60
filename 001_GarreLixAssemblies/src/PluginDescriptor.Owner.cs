using System;

namespace GarreLix.Assemblies
{
    public partial class PluginDescriptor
    {
        /// <summary>
        /// The plug-in object the descriptor stands for (its remote instance), as the shell's expression
        /// editor reads it to reach the extension's context parameters.
        /// </summary>
        public MarshalByRefObject Owner { get { return RemoteInstance; } set { RemoteInstance = value; } }
    }
}
