/*
 * Holds one locale's resource entries in an untyped Hashtable, in a serializable form.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace GarreLix.Code.Globalization
{
	#region Globalization - Represents a globalization entry
	[Serializable]
	public class ResourceTable
	{
		public string Locale;

		public Hashtable Entries = new Hashtable();
	}
	#endregion
}
