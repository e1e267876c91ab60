using System.Xml;

namespace GarreLix.FileSystem.VShell.DataProviders
{
	/// <summary>
	/// What the shell's nodes ask of a named item's source (a folder record): its primary XML node (009's
	/// ProviderExtensions.GetPrimaryNode/SetPrimaryNode).
	/// </summary>
	public static class NamedItemProvider
	{
		public static XmlNode XmlData(NamedItemSource source)
		{
			return ProviderExtensions.GetPrimaryNode(source);
		}

		public static void SetXmlData(NamedItemSource source, XmlNode value)
		{
			ProviderExtensions.SetPrimaryNode(source, value);
		}
	}
}
