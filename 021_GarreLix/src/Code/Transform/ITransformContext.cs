/*
 * Contract for a transform's working state: a fixed name, plus settable culture, content, source,
 * XML node, items, errors and parameters.
 */
using System.Xml; 
using System.Collections;
using GarreLix.Code.Globalization;

namespace GarreLix.Code.Transform
{
	#region Interface

	public interface ITransformContext
	{
		string	 Name { get; }
		DictionarySettings Culture { get; set; }
		string	 Content { get; set; }
		string	 Source { get; set; }
		ArrayList	Items { get; set; }
		ArrayList	Errors { get; set; }
		XmlNode Node { get; set; }
		Hashtable	Parameters { get; set; }
	}
	#endregion
}
