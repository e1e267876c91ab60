/*
 * Holds a string-keyed table of resource entries with an LCID, and can fill that table on demand
 * from the file given by Location. Location has no data member attribute, so it must be set before
 * TryLoad. TryLoad reads the file, optionally through GZip, and takes the table from the
 * deserialized StyleResources.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace GarreLix.Documents
{
	[DataContract(Name="StyleResources")]
	public class StyleResources
	{
		#region TypedResources
		private Dictionary<string,Settings.ResourceEntry> resourceTable = null;
		[DataMemberAttribute(Name="ResourceTable")]
		public Dictionary<string,Settings.ResourceEntry> ResourceTable
		{
			get
			{
				
				return resourceTable;
			}
			set
			{
				resourceTable = value;
			}
		}
		
		[DataMemberAttribute(Name="LCID")]
		public Int32 LCID { get; set; }
		public Uri Location { get; set; }
		/// <summary>
		/// Each entry is cloned into a new dictionary; a null table stays null, and LCID and
		/// Location are not copied.
		/// </summary>
		public StyleResources Duplicate()
		{
			StyleResources r = new StyleResources();
			if(this.ResourceTable != null)
			{
				r.ResourceTable = new Dictionary<string,Settings.ResourceEntry>();
				foreach(KeyValuePair<string,Settings.ResourceEntry> p in this.ResourceTable)
					r.ResourceTable.Add(p.Key,p.Value.Clone());
			}
			return r;
		}
		GarreLix.Serialization.Xml.XmlDocumentSerializer s;
		
		/// <summary>
		/// Returns true at once if a table is already present, and false when Location is null or
		/// not a file URI. The serializer field is held only during the read.
		/// </summary>
		public Boolean TryLoad(Boolean compressed = false)
		{
			if(this.resourceTable != null)
			{
				return true;
			}
			if(this.Location != null && this.Location.IsFile)
			{
				StyleResources resx;
				using(var fs = new System.IO.FileStream(this.Location.LocalPath,System.IO.FileMode.Open,System.IO.FileAccess.Read))
				{
				s = new GarreLix.Serialization.Xml.XmlDocumentSerializer();
				if(!compressed)
					resx = ((GarreLix.Serialization.IDocumentDeserializer)s).Deserialize(fs, -1L) as StyleResources;
				else
				{
					using(var gzip = new System.IO.Compression.GZipStream(fs,System.IO.Compression.CompressionMode.Decompress))
					resx = ((GarreLix.Serialization.IDocumentDeserializer)s).Deserialize(gzip, -1L) as StyleResources;
				}
				}
				 // In debug builds, checks that the loaded file's LCID matches this object's.
				 System.Diagnostics.Debug.Assert(resx.LCID == this.LCID);
				this.resourceTable = resx.resourceTable;
				s = null;
				return true;
			}
			return false;
		}
		#endregion TypedResources
	}
}
