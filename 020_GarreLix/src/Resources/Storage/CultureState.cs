using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using System.Xml;
using GarreLix.Resources.Shared;

namespace GarreLix.Resources.Storage
{
	/// <summary>
	/// An element of a storage: one ID with its number and bookkeeping.
	/// </summary>
	public class StorageElement
	{
		public long Number;
		public string ID;
		public string Page;
		public string Comment = "";
		public decimal Score;
		public string ScoreComment = "";
		public bool Flag;
		public bool Checked;
		public List<ItemHistory> History = new List<ItemHistory>();
		public List<LinkedItem> Links = new List<LinkedItem>();
	}

	/// <summary>
	/// A storage held in memory and written to its file(s) by Persist; the subclasses give the
	/// file format. CurrentLcid is the provider's default (source) culture.
	/// </summary>
	public abstract class CultureState : IResourceStorage
	{
		public static int CurrentLcid = CultureInfo.InvariantCulture.LCID;

		protected string path;
		protected CultureInfo[] cultures;
		protected List<ResourceItem> items = new List<ResourceItem>();
		protected List<StorageElement> elements = new List<StorageElement>();
		int itemCursor;
		List<PageQuery> pageQueries = new List<PageQuery>();
		int pageCursor;

		public bool UpdateNeeded { get; set; }
		public virtual bool IsWritable { get { return true; } }
		public virtual bool SupportsSearch { get { return true; } }
		public abstract string[] FileExtensions { get; }

		/// <summary>Writes the items and elements to the storage file(s).</summary>
		protected abstract void Write();
		/// <summary>Reads the items and elements from the storage file(s).</summary>
		protected abstract void Read();
		protected abstract bool Exists();

		/// <summary>
		/// Opens the storage at a path: Load wants it to exist, CreateOrLoad reads it when it does,
		/// Create starts empty.
		/// </summary>
		protected T Open<T>(string path, CultureInfo[] cultures, bool create, bool load) where T : CultureState
		{
			this.path = path;
			this.cultures = cultures;
			if(load && (!create || Exists())) Read();
			return (T)this;
		}

		public void SetCultures(CultureInfo[] cultures) { this.cultures = cultures; }

		public void SetStorageRoot(string root)
		{
			path = Path.Combine(root, Path.GetFileName(path));
		}

		public void Persist()
		{
			Write();
			UpdateNeeded = false;
		}

		/// <summary>Drops the changes made since the last Persist.</summary>
		public void Abort()
		{
			items.Clear();
			elements.Clear();
			if(Exists()) Read();
		}

		public void Close()
		{
			items.Clear();
			elements.Clear();
			pageQueries.Clear();
		}

		public void Commit(ResourceCriteria criteria) { Persist(); }

		public void AttachWebService(SoapHttpClientProtocol service)
		{
			throw new NotSupportedException("A file storage has no web service");
		}

		/// <summary>Drops the elements that no item uses any more.</summary>
		public void Optimize(bool full, out ImportMessage message)
		{
			elements.RemoveAll(e => !items.Any(i => i.ID == e.ID));
			message = null;
			if(full) Persist();
		}

		/// <summary>Numbers the elements anew from the items (keeping the others with add).</summary>
		public void Rebuild(bool add, out ImportMessage message)
		{
			if(!add) elements.Clear();
			foreach(ResourceItem item in items) Element(item.ID, item.Page);
			for(int n = 0; n < elements.Count; n++) elements[n].Number = n + 1;
			message = null;
		}

		public void Print(string title, string content)
		{
			System.Diagnostics.Trace.WriteLine(content, title);
		}

		#region Items

		protected StorageElement Element(string id, string page)
		{
			StorageElement e = elements.FirstOrDefault(d => d.ID == id);
			if(e == null)
			{
				e = new StorageElement();
				e.Number = elements.Count == 0 ? 1 : elements.Max(d => d.Number) + 1;
				e.ID = id;
				e.Page = page;
				elements.Add(e);
			}
			return e;
		}

		protected StorageElement Element(long number)
		{
			return elements.FirstOrDefault(d => d.Number == number);
		}

		ResourceItem Find(string id, int lang, bool data)
		{
			return items.FirstOrDefault(d => d.ID == id && d.Lang == lang && (d is DataItem) == data);
		}

		/// <summary>
		/// Stores the item in place of the one of its ID, language and kind; an existing item is
		/// kept when the new one is not meant to update it.
		/// </summary>
		protected void Put(ResourceItem item, bool overwrite)
		{
			ResourceItem old = Find(item.ID, item.Lang, item is DataItem);
			if(old != null && !overwrite) return;
			if(old != null) items.Remove(old);
			items.Add(item);
			StorageElement e = Element(item.ID, item.Page);
			if(e.Page == null) e.Page = item.Page;
			if(item is TextItem)
			{
				ItemHistory h = new ItemHistory();
				h.Time = DateTime.UtcNow;
				h.Lang = item.Lang;
				h.Text = ((TextItem)item).Text;
				e.History.Add(h);
			}
			UpdateNeeded = true;
		}

		public int GetItemCount(int lcid)
		{
			return lcid == -1 ? items.Count : items.Count(d => d.Lang == lcid);
		}

		/// <summary>Walks the items in order; content is the item's bytes, null past the end.</summary>
		public ResourceItem GetFirstItem(out byte[] content)
		{
			items.Sort(ResourceItemOrder.Compare);
			itemCursor = -1;
			return GetNextItem(out content);
		}

		public ResourceItem GetNextItem(out byte[] content)
		{
			if(++itemCursor >= items.Count)
			{
				content = null;
				return null;
			}
			ResourceItem item = items[itemCursor];
			content = item is DataItem ? ((DataItem)item).Data ?? new byte[0] : Encoding.UTF8.GetBytes(((TextItem)item).Text ?? "");
			return item;
		}

		/// <summary>The items of the key's ID (on the key's page when it names one).</summary>
		public ResourceItem[] GetItems(ResourceItem key)
		{
			return items.Where(d => d.ID == key.ID && (key.Page == null || d.Page == key.Page)).ToArray();
		}

		public void SaveItems(ResourceItem[] list, out ImportMessage[] alerts)
		{
			foreach(ResourceItem item in list) Put(item, item.Update);
			alerts = new ImportMessage[0];
		}

		public void SaveTexts(TextItem[] texts, out ImportMessage[] alerts)
		{
			foreach(TextItem item in texts) Put(item, true);
			alerts = new ImportMessage[0];
		}

		public void SaveDataItems(DataItem[] data, out ImportMessage[] alerts)
		{
			foreach(DataItem item in data) Put(item, true);
			alerts = new ImportMessage[0];
		}

		public void SaveTextItem(TextItem item, out ImportMessage message)
		{
			Put(item, true);
			message = null;
		}

		public void SaveDataItem(DataItemRef item, out ImportMessage message)
		{
			Put(item, true);
			message = null;
		}

		public void SaveText(TextItem item)
		{
			Put(item, true);
		}

		public void WriteItem(ResourceItem item, bool special, out ImportMessage message)
		{
			if(item is TextItem) ((TextItem)item).Special = special;
			else if(item is DataItem) ((DataItem)item).Special = special;
			Put(item, true);
			message = null;
		}

		public TextItem GetText(ResourceItem key)
		{
			return items.FirstOrDefault(d => d is TextItem && d.ID == key.ID && d.Lang == key.Lang && (key.Page == null || d.Page == key.Page)) as TextItem;
		}

		public ResourceItem GetData(ResourceItem key)
		{
			return items.FirstOrDefault(d => d is DataItem && d.ID == key.ID && d.Lang == key.Lang && (key.Page == null || d.Page == key.Page));
		}

		public void RemoveData(ResourceItem item)
		{
			if(items.RemoveAll(d => d is DataItem && d.ID == item.ID && d.Lang == item.Lang) > 0) UpdateNeeded = true;
		}

		public bool ItemExists(int lcid, string id, string page)
		{
			return items.Any(d => d.ID == id && d.Lang == lcid && (page == null || d.Page == page));
		}

		public TextItem FindText(long id)
		{
			return FindText(id, CurrentLcid);
		}

		public TextItem FindText(long id, long lcid)
		{
			StorageElement e = Element(id);
			return e == null ? null : items.FirstOrDefault(d => d is TextItem && d.ID == e.ID && d.Lang == lcid) as TextItem;
		}

		public void SetValue(byte[] id, string value, out ImportMessage message)
		{
			string key = ResourceIdHelper.ToId(id);
			ResourceItem item = items.FirstOrDefault(d => d.ID == key && d.Lang == CurrentLcid);
			message = null;
			if(item == null)
			{
				message = new ImportMessage();
				message.ItemId = key;
				message.Description = "The item " + key + " does not exist";
				return;
			}
			item.Value = value;
			UpdateNeeded = true;
		}

		public string GetMemberText(ResourceItem member)
		{
			TextItem text = GetText(member);
			return text == null ? "" : text.Text;
		}

		#endregion

		#region Pages

		public StorageResult DeletePage(string page)
		{
			StorageResult result = new StorageResult();
			int removed = items.RemoveAll(d => d.Page == page);
			elements.RemoveAll(d => d.Page == page);
			if(removed == 0)
			{
				result.Success = false;
				result.Message = "The page " + page + " holds no items";
			}
			else UpdateNeeded = true;
			return result;
		}

		PageQuery Query(string page, IEnumerable<ResourceItem> list)
		{
			PageQuery query = new PageQuery();
			query.Source = page;
			query.Data = list.Select(d => d.ID).Distinct().ToArray();
			query.Translations = list.Select(d => d.Lang).Distinct().OrderBy(d => d).ToArray();
			return query;
		}

		/// <summary>Lists the pages (of the selected IDs when a selection is given).</summary>
		public ResultCode QueryPages(ItemSource selection)
		{
			IEnumerable<ResourceItem> list = items;
			if(selection != null) list = list.Where(d => selection.Ids.Contains(d.ID));
			pageQueries = list.GroupBy(d => d.Page).OrderBy(g => g.Key).Select(g => Query(g.Key, g)).ToList();
			pageCursor = 0;
			return ResultCode.Success;
		}

		/// <summary>
		/// Gives the next page listed by QueryPages; true while more pages follow it.
		/// </summary>
		public bool ReadNextPage(int scale, out PageQuery query, out string page, bool? translating)
		{
			if(pageCursor >= pageQueries.Count)
			{
				query = new PageQuery();
				page = null;
				return false;
			}
			query = pageQueries[pageCursor++];
			page = query.Source;
			return pageCursor < pageQueries.Count;
		}

		public PageQuery LoadPage(string page, int lcid, out ImportMessage message)
		{
			message = null;
			return Query(page, items.Where(d => d.Page == page));
		}

		/// <summary>
		/// The items of the page in the language by ID (an ArrayList where an ID has several);
		/// missing gets the source text of the IDs that have no item in the language.
		/// </summary>
		Hashtable PageItems(PageQuery query, int lcid, Func<ResourceItem, bool> filter, out Hashtable missing)
		{
			Hashtable table = new Hashtable();
			missing = new Hashtable();
			string page = query == null ? null : query.Source;
			foreach(ResourceItem item in items.Where(d => d.Page == page && d.Lang == lcid && filter(d)))
			{
				if(table[item.ID] == null) table[item.ID] = item;
				else
				{
					ArrayList list = table[item.ID] as ArrayList;
					if(list == null)
					{
						list = new ArrayList();
						list.Add(table[item.ID]);
						table[item.ID] = list;
					}
					list.Add(item);
				}
			}
			foreach(ResourceItem item in items.Where(d => d.Page == page && ResourceItemOrder.IsSpecial(d)))
			{
				if(!items.Any(d => d.ID == item.ID && d.Lang == lcid)) missing[item.ID] = item.Value;
			}
			return table;
		}

		public Hashtable GetPageItems(PageQuery query, int lcid, out Hashtable missing)
		{
			return PageItems(query, lcid, d => true, out missing);
		}

		public Hashtable GetPageItemsTranslating(PageQuery query, int lcid, out Hashtable missing)
		{
			return PageItems(query, lcid, d => !ResourceItemOrder.IsSpecial(d), out missing);
		}

		public Hashtable GetPageItemsNotTranslating(PageQuery query, int lcid, out Hashtable missing)
		{
			return PageItems(query, lcid, d => ResourceItemOrder.IsSpecial(d), out missing);
		}

		#endregion

		#region Elements

		public long[] GetAllIds()
		{
			return elements.Select(d => d.Number).ToArray();
		}

		public void DeleteIds(long[] ids)
		{
			foreach(long id in ids)
			{
				StorageElement e = Element(id);
				if(e == null) continue;
				items.RemoveAll(d => d.ID == e.ID);
				elements.Remove(e);
				UpdateNeeded = true;
			}
		}

		/// <summary>The IDs whose element is (include) or is not on the reference's page.</summary>
		public long[] FilterIds(long[] ids, bool include, ItemReference reference)
		{
			return ids.Where(id => { StorageElement e = Element(id); return e != null && (e.Page == reference.Page) == include; }).ToArray();
		}

		/// <summary>Moves each element ids[n] to the position order[n].</summary>
		public void ReorderIds(long[] ids, long[] order)
		{
			StorageElement[] moved = ids.Select(Element).ToArray();
			for(int n = 0; n < moved.Length; n++)
			{
				if(moved[n] == null) continue;
				elements.Remove(moved[n]);
				elements.Insert((int)Math.Min(order[n], elements.Count), moved[n]);
			}
			UpdateNeeded = true;
		}

		ItemReference Reference(StorageElement e)
		{
			ItemReference r = new ItemReference();
			r.Id = e.Number;
			r.ID = e.ID;
			r.Page = e.Page;
			r.Languages = items.Where(d => d.ID == e.ID).Select(d => d.Lang).Distinct().ToArray();
			r.Linked = e.Links.Count > 0;
			return r;
		}

		/// <summary>All elements, or those not yet checked; only the linked ones with linked.</summary>
		public ItemReference[] GetItemReferences(bool all, bool linked)
		{
			return elements.Where(e => (all || !e.Checked) && (!linked || e.Links.Count > 0)).Select(Reference).ToArray();
		}

		public ItemReference[] GetItemsById(long id)
		{
			return elements.Where(e => e.Number == id).Select(Reference).ToArray();
		}

		/// <summary>Links the element to the folder entries (replacing its links with delete).</summary>
		public string TransferItems(long id, bool delete, ref ItemRef[] refs, out LinkedItem[] linkedItems)
		{
			StorageElement e = Element(id);
			if(e == null)
			{
				linkedItems = new LinkedItem[0];
				return null;
			}
			if(delete) e.Links.Clear();
			foreach(ItemRef r in refs ?? new ItemRef[0])
			{
				LinkedItem link = new LinkedItem();
				link.Id = id;
				link.Sequence = r.Sequence;
				link.FolderId = r.FolderId;
				e.Links.Add(link);
			}
			UpdateNeeded = true;
			linkedItems = e.Links.ToArray();
			return e.ID;
		}

		public LinkedItem[] GetLinkedItems(long id)
		{
			StorageElement e = Element(id);
			return e == null ? new LinkedItem[0] : e.Links.ToArray();
		}

		ImportMessage Missing(long id)
		{
			ImportMessage m = new ImportMessage();
			m.Description = "The element " + id + " does not exist";
			return m;
		}

		public void CheckItem(long id, bool check, out ImportMessage message)
		{
			StorageElement e = Element(id);
			message = e == null ? Missing(id) : null;
			if(e != null) { e.Checked = check; UpdateNeeded = true; }
		}

		public void UpdateComment(long id, string comment, bool append)
		{
			StorageElement e = Element(id);
			if(e == null) return;
			e.Comment = append && e.Comment != "" ? e.Comment + "\r\n" + comment : comment;
			UpdateNeeded = true;
		}

		public ItemHistory[] GetHistory(long id)
		{
			StorageElement e = Element(id);
			return e == null ? new ItemHistory[0] : e.History.ToArray();
		}

		public decimal GetScore(long id)
		{
			StorageElement e = Element(id);
			return e == null ? 0 : e.Score;
		}

		public void SetScore(long id, decimal score, string comment, out ImportMessage message)
		{
			StorageElement e = Element(id);
			message = e == null ? Missing(id) : null;
			if(e == null) return;
			e.Score = score;
			e.ScoreComment = comment ?? "";
			UpdateNeeded = true;
		}

		public QualityReport[] GetQualityReports()
		{
			return elements.Where(e => e.Score != 0 || e.ScoreComment != "").Select(e =>
			{
				QualityReport q = new QualityReport();
				q.Id = e.Number;
				q.Score = e.Score;
				q.Comment = e.ScoreComment;
				return q;
			}).ToArray();
		}

		public void SetFlags(long[] ids, bool[] values)
		{
			for(int n = 0; n < ids.Length; n++) SetFlag(ids[n], values[n]);
		}

		public void SetFlag(long id, bool value)
		{
			StorageElement e = Element(id);
			if(e != null) { e.Flag = value; UpdateNeeded = true; }
		}

		/// <summary>Per language: the number of elements and how many have text in it.</summary>
		public LanguageStats[] GetTranslationStats()
		{
			IEnumerable<int> langs = items.Select(d => d.Lang);
			if(cultures != null) langs = langs.Concat(cultures.Select(c => c.LCID));
			return langs.Distinct().OrderBy(d => d).Select(lang =>
			{
				LanguageStats s = new LanguageStats();
				s.Lang = lang;
				s.Items = elements.Count;
				s.Translated = items.Where(d => d.Lang == lang && d is TextItem).Select(d => d.ID).Distinct().Count();
				return s;
			}).ToArray();
		}

		public ItemLookup FindItem(ItemLookup item, out ImportMessage message)
		{
			TextItem text = items.FirstOrDefault(d => d is TextItem && d.ID == item.ID && d.Lang == item.Lang) as TextItem;
			message = null;
			if(text == null)
			{
				message = new ImportMessage();
				message.ItemId = item.ID;
				message.Description = "The item " + item.ID + " has no text in " + item.Lang;
				return null;
			}
			ItemLookup found = new ItemLookup();
			found.ID = item.ID;
			found.Lang = item.Lang;
			found.Page = ((ResourceItem)text).Page;
			found.Text = text.Text;
			return found;
		}

		/// <summary>
		/// The IDs that have no text in one of the storage's cultures; without all, at most 100,
		/// and more tells whether others are left.
		/// </summary>
		public ItemLookup[] ListMissingItems(bool all, out bool more)
		{
			List<ItemLookup> list = new List<ItemLookup>();
			foreach(CultureInfo ci in cultures ?? new CultureInfo[0])
			{
				foreach(StorageElement e in elements)
				{
					if(items.Any(d => d.ID == e.ID && d.Lang == ci.LCID)) continue;
					ItemLookup m = new ItemLookup();
					m.ID = e.ID;
					m.Page = e.Page;
					m.Lang = ci.LCID;
					list.Add(m);
				}
			}
			more = !all && list.Count > 100;
			return more ? list.Take(100).ToArray() : list.ToArray();
		}

		/// <summary>Adds the texts; with append an existing text stays.</summary>
		public void ImportItems(ItemLookup[] list, bool append)
		{
			foreach(ItemLookup m in list)
			{
				TextItem text = new TextItem();
				((ResourceItem)text).ID = m.ID;
				((ResourceItem)text).Page = m.Page;
				((ResourceItem)text).Lang = m.Lang;
				text.Text = m.Text;
				text.Special = m.Lang == CurrentLcid;
				Put(text, !append);
			}
		}

		#endregion

		/// <summary>
		/// Puts the text of the ID that the match names (its "id" group, or the whole match) in
		/// the culture into result, through the cache; a missing text is reported.
		/// </summary>
		public void Process(string page, string defaultCulture, Hashtable cache, XmlNode node, Match match, int index, ArrayList remappedIds, string culture, ref string result, ref bool dirty, ref ImportMessage[] messages)
		{
			string id = match.Groups["id"].Success ? match.Groups["id"].Value : match.Value;
			int lcid = new CultureInfo(culture ?? defaultCulture).LCID;
			string key = id + ":" + lcid;
			string text = cache[key] as string;
			if(text == null)
			{
				TextItem item = items.FirstOrDefault(d => d is TextItem && d.ID == id && d.Lang == lcid && (page == null || d.Page == page)) as TextItem;
				if(item == null)
				{
					ImportMessage m = new ImportMessage();
					m.ItemId = id;
					m.Description = "No text for " + id + " in " + culture;
					messages = new ImportMessage[] { m };
					return;
				}
				text = item.Text;
				cache[key] = text;
			}
			result = text;
			dirty = true;
		}
	}
}
