using System;

namespace GarreLix.Assemblies
{
	/// <summary>
	/// The descriptor's members under the names the shell's plug-in entries (008 ShellEntry) read them by: the
	/// plug-in's instance (its remote instance), its shown name (Name) and its description (Summary).
	/// </summary>
	public partial class PluginDescriptor
	{
		public MarshalByRefObject PluginInstance { get { return RemoteInstance; } set { RemoteInstance = value; } }

		public string DisplayName { get { return Name; } set { Name = value; } }

		public string Description { get { return Summary; } set { Summary = value; } }
	}
}
