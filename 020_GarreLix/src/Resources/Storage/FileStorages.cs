using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Resources;
using System.Xml;
using GarreLix.Resources.Shared;

namespace GarreLix.Resources.Storage
{
	/// <summary>
	/// The Xml Unified Storage: the whole storage, items and element bookkeeping, in one XML file.
	/// </summary>
	public class XmlStorage : CultureState
	{
		public override string[] FileExtensions { get { return new string[] { ".xml" }; } }

		public static XmlStorage Create(string path, CultureInfo[] cultures) { return new XmlStorage().Open<XmlStorage>(path, cultures, true, false); }
		public static XmlStorage CreateOrLoad(string path, CultureInfo[] cultures) { return new XmlStorage().Open<XmlStorage>(path, cultures, true, true); }
		public static XmlStorage Load(string path, CultureInfo[] cultures) { return new XmlStorage().Open<XmlStorage>(path, cultures, false, true); }

		protected virtual string FilePath { get { return path; } }

		protected override bool Exists() { return File.Exists(FilePath); }

		protected override void Write()
		{
			using(Stream stream = OpenWrite()) ToXml().Save(stream);
		}

		protected override void Read()
		{
			XmlDocument doc = new XmlDocument();
			using(Stream stream = OpenRead()) doc.Load(stream);
			FromXml(doc);
		}

		protected virtual Stream OpenWrite() { return File.Create(FilePath); }
		protected virtual Stream OpenRead() { return File.OpenRead(FilePath); }

		static string Text(XmlElement e, string name) { return e.GetAttribute(name); }
		static XmlElement Add(XmlElement parent, string name) { return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name)); }

		XmlDocument ToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("ResourceStorage"));
			root.SetAttribute("pageSize", PageSize.ToString());
			foreach(StorageElement e in elements)
			{
				XmlElement x = Add(root, "Element");
				x.SetAttribute("number", e.Number.ToString());
				x.SetAttribute("id", e.ID);
				if(e.Page != null) x.SetAttribute("page", e.Page);
				x.SetAttribute("comment", e.Comment);
				x.SetAttribute("score", e.Score.ToString(CultureInfo.InvariantCulture));
				x.SetAttribute("scoreComment", e.ScoreComment);
				x.SetAttribute("flag", e.Flag.ToString());
				x.SetAttribute("checked", e.Checked.ToString());
				foreach(ItemHistory h in e.History)
				{
					XmlElement hx = Add(x, "History");
					hx.SetAttribute("time", h.Time.ToString("o"));
					hx.SetAttribute("lang", h.Lang.ToString());
					hx.InnerText = h.Text ?? "";
				}
				foreach(LinkedItem l in e.Links)
				{
					XmlElement lx = Add(x, "Link");
					lx.SetAttribute("sequence", l.Sequence.ToString());
					lx.SetAttribute("folder", l.FolderId.ToString());
				}
			}
			foreach(ResourceItem item in items)
			{
				XmlElement x = Add(root, item is DataItem ? "Data" : "Text");
				x.SetAttribute("id", item.ID);
				if(item.Page != null) x.SetAttribute("page", item.Page);
				x.SetAttribute("lang", item.Lang.ToString());
				x.SetAttribute("special", ResourceItemOrder.IsSpecial(item).ToString());
				if(item.Translation != null) x.SetAttribute("translation", item.Translation);
				x.InnerText = item.Value ?? "";
			}
			return doc;
		}

		void FromXml(XmlDocument doc)
		{
			items.Clear();
			elements.Clear();
			int pageSize;
			if(int.TryParse(doc.DocumentElement.GetAttribute("pageSize"), out pageSize)) PageSize = pageSize;
			foreach(XmlElement x in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
			{
				if(x.Name == "Element")
				{
					StorageElement e = new StorageElement();
					e.Number = long.Parse(Text(x, "number"));
					e.ID = Text(x, "id");
					e.Page = x.HasAttribute("page") ? Text(x, "page") : null;
					e.Comment = Text(x, "comment");
					e.Score = decimal.Parse(Text(x, "score"), CultureInfo.InvariantCulture);
					e.ScoreComment = Text(x, "scoreComment");
					e.Flag = bool.Parse(Text(x, "flag"));
					e.Checked = bool.Parse(Text(x, "checked"));
					foreach(XmlElement hx in x.GetElementsByTagName("History"))
					{
						ItemHistory h = new ItemHistory();
						h.Time = DateTime.Parse(Text(hx, "time"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
						h.Lang = int.Parse(Text(hx, "lang"));
						h.Text = hx.InnerText;
						e.History.Add(h);
					}
					foreach(XmlElement lx in x.GetElementsByTagName("Link"))
					{
						LinkedItem l = new LinkedItem();
						l.Id = e.Number;
						l.Sequence = long.Parse(Text(lx, "sequence"));
						l.FolderId = long.Parse(Text(lx, "folder"));
						e.Links.Add(l);
					}
					elements.Add(e);
				}
				else
				{
					ResourceItem item = x.Name == "Data" ? (ResourceItem)new DataItem() : new TextItem();
					item.ID = Text(x, "id");
					item.Page = x.HasAttribute("page") ? Text(x, "page") : null;
					item.Lang = int.Parse(Text(x, "lang"));
					item.Translation = x.HasAttribute("translation") ? Text(x, "translation") : null;
					item.Value = x.InnerText;
					bool special = bool.Parse(Text(x, "special"));
					if(item is DataItem) ((DataItem)item).Special = special; else ((TextItem)item).Special = special;
					item.IsDirty = false;
					items.Add(item);
				}
			}
		}

		/// <summary>Items per page (kept in the file; the Unified Lite storage sets it).</summary>
		public int PageSize = 50;
	}

	/// <summary>
	/// The Unified Storage Lite: the storage document of XmlStorage, GZip-compressed, in the file
	/// of the base path plus the extension.
	/// </summary>
	public class LiteStorage : XmlStorage
	{
		public override string[] FileExtensions { get { return new string[] { ".urs" }; } }

		protected override string FilePath { get { return path + FileExtensions[0]; } }

		public static new LiteStorage Load(string path, CultureInfo[] cultures) { return new LiteStorage().Open<LiteStorage>(path, cultures, false, true); }

		protected override Stream OpenWrite() { return new GZipStream(File.Create(FilePath), CompressionMode.Compress); }
		protected override Stream OpenRead() { return new GZipStream(File.OpenRead(FilePath), CompressionMode.Decompress); }
	}

	public class UnifiedLiteStorage : LiteStorage
	{
		public static UnifiedLiteStorage Create(string path, CultureInfo[] cultures, int pageSize)
		{
			UnifiedLiteStorage s = new UnifiedLiteStorage().Open<UnifiedLiteStorage>(path, cultures, true, false);
			s.PageSize = pageSize;
			return s;
		}

		public static UnifiedLiteStorage CreateOrLoad(string path, CultureInfo[] cultures, int pageSize)
		{
			UnifiedLiteStorage s = new UnifiedLiteStorage().Open<UnifiedLiteStorage>(path, cultures, true, true);
			if(!s.Exists()) s.PageSize = pageSize;
			return s;
		}
	}

	/// <summary>
	/// A .NET resource storage: one resource file per culture, named "page|ID", text or bytes;
	/// the default culture's file holds the source (special) items. File based: "base.resx",
	/// "base.de-DE.resx"; DLL based: "base.resx", "de-DE/base.resx", the layout of satellite
	/// assemblies (their compilation to DLLs is not done here).
	/// </summary>
	public abstract class ResourceFileStorage : CultureState
	{
		protected bool fileBased;

		protected abstract IDictionary ReadFile(string file);
		protected abstract void WriteFile(string file, IDictionary entries);

		public override bool SupportsSearch { get { return false; } }

		string BasePath
		{
			get { return path.EndsWith(FileExtensions[0]) ? path.Substring(0, path.Length - FileExtensions[0].Length) : path; }
		}

		string FileOf(string culture)
		{
			if(culture == "") return BasePath + FileExtensions[0];
			if(fileBased) return BasePath + "." + culture + FileExtensions[0];
			return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(BasePath)), culture, Path.GetFileName(BasePath) + FileExtensions[0]);
		}

		static string CultureOf(int lcid)
		{
			return lcid == CurrentLcid ? "" : new CultureInfo(lcid).Name;
		}

		protected override bool Exists() { return File.Exists(FileOf("")); }

		protected override void Write()
		{
			foreach(IGrouping<int, ResourceItem> g in items.GroupBy(d => d.Lang))
			{
				Hashtable entries = new Hashtable();
				foreach(ResourceItem item in g)
					entries[(item.Page ?? "") + "|" + item.ID] = item is DataItem ? (object)((DataItem)item).Data : ((TextItem)item).Text;
				string file = FileOf(CultureOf(g.Key));
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
				WriteFile(file, entries);
			}
			if(items.Count == 0) WriteFile(FileOf(""), new Hashtable());
		}

		protected override void Read()
		{
			items.Clear();
			elements.Clear();
			List<KeyValuePair<int, string>> files = new List<KeyValuePair<int, string>>();
			files.Add(new KeyValuePair<int, string>(CurrentLcid, FileOf("")));
			foreach(CultureInfo ci in CultureInfo.GetCultures(CultureTypes.AllCultures))
			{
				if(ci.Name != "" && ci.LCID != CurrentLcid && File.Exists(FileOf(ci.Name)))
					files.Add(new KeyValuePair<int, string>(ci.LCID, FileOf(ci.Name)));
			}
			foreach(KeyValuePair<int, string> file in files)
			{
				foreach(DictionaryEntry de in ReadFile(file.Value))
				{
					string name = (string)de.Key;
					int bar = name.IndexOf('|');
					ResourceItem item;
					if(de.Value is byte[])
					{
						DataItem data = new DataItem();
						data.Data = (byte[])de.Value;
						data.Special = file.Key == CurrentLcid;
						item = data;
					}
					else
					{
						TextItem text = new TextItem();
						text.Text = de.Value as string;
						text.Special = file.Key == CurrentLcid;
						item = text;
					}
					item.Page = bar <= 0 ? null : name.Substring(0, bar);
					item.ID = name.Substring(bar + 1);
					item.Lang = file.Key;
					item.IsDirty = false;
					items.Add(item);
				}
			}
			ImportMessage ignored;
			items.Sort(ResourceItemOrder.Compare);
			Rebuild(false, out ignored);
		}
	}

	public class ResxFileStorage : ResourceFileStorage
	{
		public ResxFileStorage(bool fileBased) { this.fileBased = fileBased; }

		public override string[] FileExtensions { get { return new string[] { ".resx" }; } }

		public static ResxFileStorage Create(string path, bool fileBased, bool closed, CultureInfo[] cultures)
		{
			ResxFileStorage s = new ResxFileStorage(fileBased).Open<ResxFileStorage>(path, cultures, true, false);
			if(closed) s.Persist();
			return s;
		}
		public static ResxFileStorage CreateOrLoad(string path, bool fileBased, CultureInfo[] cultures) { return new ResxFileStorage(fileBased).Open<ResxFileStorage>(path, cultures, true, true); }
		public static ResxFileStorage Load(string path, bool fileBased, CultureInfo[] cultures) { return new ResxFileStorage(fileBased).Open<ResxFileStorage>(path, cultures, false, true); }

		protected override IDictionary ReadFile(string file)
		{
			Hashtable entries = new Hashtable();
			using(ResXResourceReader reader = new ResXResourceReader(file))
				foreach(DictionaryEntry de in reader) entries[de.Key] = de.Value;
			return entries;
		}

		protected override void WriteFile(string file, IDictionary entries)
		{
			using(ResXResourceWriter writer = new ResXResourceWriter(file))
			{
				foreach(DictionaryEntry de in entries) writer.AddResource((string)de.Key, de.Value);
				// An empty file still needs an entry (Mono's writer writes nothing without one).
				if(entries.Count == 0) writer.AddMetadata("Storage", "empty");
			}
		}
	}

	public class ResourcesFileStorage : ResourceFileStorage
	{
		public ResourcesFileStorage(bool fileBased) { this.fileBased = fileBased; }

		public override string[] FileExtensions { get { return new string[] { ".resources" }; } }

		public static ResourcesFileStorage Create(string path, bool fileBased, bool closed, CultureInfo[] cultures)
		{
			ResourcesFileStorage s = new ResourcesFileStorage(fileBased).Open<ResourcesFileStorage>(path, cultures, true, false);
			if(closed) s.Persist();
			return s;
		}
		public static ResourcesFileStorage CreateOrLoad(string path, bool fileBased, CultureInfo[] cultures) { return new ResourcesFileStorage(fileBased).Open<ResourcesFileStorage>(path, cultures, true, true); }
		public static ResourcesFileStorage Load(string path, bool fileBased, CultureInfo[] cultures) { return new ResourcesFileStorage(fileBased).Open<ResourcesFileStorage>(path, cultures, false, true); }

		protected override IDictionary ReadFile(string file)
		{
			Hashtable entries = new Hashtable();
			using(ResourceReader reader = new ResourceReader(file))
				foreach(DictionaryEntry de in reader) entries[de.Key] = de.Value;
			return entries;
		}

		protected override void WriteFile(string file, IDictionary entries)
		{
			using(ResourceWriter writer = new ResourceWriter(file))
				foreach(DictionaryEntry de in entries) writer.AddResource((string)de.Key, de.Value);
		}
	}
}
