/*
 * Turns a XAML fragment string into a flow-document Block, so the fragment can leave out its own
 * xmlns declarations.
 */
namespace Galrilix.Network.Emails.Utils
{
	using System.Windows;
	using System.Windows.Markup;
	using System.Windows.Documents;
	using System.IO;
	using System.Xml;

	public static class XamlBlockParser
	{
		/// <summary>
		/// Parses the text as an element fragment in which unprefixed names resolve to the WPF
		/// presentation namespace and x: resolves to the XAML namespace.
		/// </summary>
		public static Block ParseXaml(string xaml)
		{
			// Initializing XmlNamespaceManager and XmlParserContext
			// is necessary to add a default namespace into 
			// the parsed XAML fragment.
			XmlNameTable xnt = new NameTable();
			XmlNamespaceManager xmlnsManager = new XmlNamespaceManager( xnt );
			xmlnsManager.AddNamespace( "", "http://schemas.microsoft.com/winfx/2006/xaml/presentation" );
			xmlnsManager.AddNamespace( "x", "http://schemas.microsoft.com/winfx/2006/xaml" );
			XmlParserContext context = new XmlParserContext( null, xmlnsManager, null, XmlSpace.None );

			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreWhitespace = false;
			settings.ConformanceLevel = ConformanceLevel.Auto;

			XmlReader r = XmlReader.Create(
				new XmlTextReader( xaml, XmlNodeType.Element, context ),
				settings );
			// The as cast gives null for a root that is not a Block; malformed markup makes the
			// reader or XamlReader.Load throw instead.
			Block block = XamlReader.Load( r ) as Block;

			return block;
		}
	}
}
