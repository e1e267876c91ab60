using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using System.Xml;
using GarreLix.Resources.Shared;

namespace GarreLix.Resources.Storage
{
	/// <summary>
	/// A store of resource items (texts and binary values of IDs in languages, grouped in pages)
	/// with the bookkeeping of its elements: numbers, comments, scores, flags, history and links.
	/// </summary>
	public interface IResourceStorage
	{
		bool UpdateNeeded { get; set; }
		bool IsWritable { get; }
		bool SupportsSearch { get; }
		string[] FileExtensions { get; }

		void SetCultures(CultureInfo[] cultures);
		void SetStorageRoot(string root);
		void Persist();
		void Abort();
		void Close();
		void Commit(ResourceCriteria criteria);
		void AttachWebService(SoapHttpClientProtocol service);
		void Optimize(bool full, out ImportMessage message);
		void Rebuild(bool add, out ImportMessage message);
		void Print(string title, string content);

		int GetItemCount(int lcid);
		ResourceItem GetFirstItem(out byte[] content);
		ResourceItem GetNextItem(out byte[] content);
		ResourceItem[] GetItems(ResourceItem key);
		void SaveItems(ResourceItem[] items, out ImportMessage[] alerts);
		void SaveTexts(TextItem[] texts, out ImportMessage[] alerts);
		void SaveDataItems(DataItem[] data, out ImportMessage[] alerts);
		void SaveTextItem(TextItem item, out ImportMessage message);
		void SaveDataItem(DataItemRef item, out ImportMessage message);
		void SaveText(TextItem item);
		void WriteItem(ResourceItem item, bool special, out ImportMessage message);
		TextItem GetText(ResourceItem key);
		ResourceItem GetData(ResourceItem key);
		void RemoveData(ResourceItem item);
		bool ItemExists(int lcid, string id, string page);
		TextItem FindText(long id);
		TextItem FindText(long id, long lcid);
		void SetValue(byte[] id, string value, out ImportMessage message);
		string GetMemberText(ResourceItem member);

		StorageResult DeletePage(string page);
		ResultCode QueryPages(ItemSource selection);
		bool ReadNextPage(int scale, out PageQuery query, out string page, bool? translating);
		PageQuery LoadPage(string page, int lcid, out ImportMessage message);
		Hashtable GetPageItems(PageQuery query, int lcid, out Hashtable missing);
		Hashtable GetPageItemsTranslating(PageQuery query, int lcid, out Hashtable missing);
		Hashtable GetPageItemsNotTranslating(PageQuery query, int lcid, out Hashtable missing);

		long[] GetAllIds();
		void DeleteIds(long[] ids);
		long[] FilterIds(long[] ids, bool include, ItemReference reference);
		void ReorderIds(long[] ids, long[] order);
		ItemReference[] GetItemReferences(bool all, bool linked);
		ItemReference[] GetItemsById(long id);
		string TransferItems(long id, bool delete, ref ItemRef[] items, out LinkedItem[] linkedItems);
		LinkedItem[] GetLinkedItems(long id);
		void CheckItem(long id, bool check, out ImportMessage message);
		void UpdateComment(long id, string comment, bool append);
		ItemHistory[] GetHistory(long id);
		decimal GetScore(long id);
		void SetScore(long id, decimal score, string comment, out ImportMessage message);
		QualityReport[] GetQualityReports();
		void SetFlags(long[] ids, bool[] values);
		void SetFlag(long id, bool value);
		LanguageStats[] GetTranslationStats();
		ItemLookup FindItem(ItemLookup item, out ImportMessage message);
		ItemLookup[] ListMissingItems(bool all, out bool more);
		void ImportItems(ItemLookup[] items, bool append);

		void Process(string page, string defaultCulture, Hashtable cache, XmlNode node, Match match, int index, ArrayList remappedIds, string culture, ref string result, ref bool dirty, ref ImportMessage[] messages);
	}
}
