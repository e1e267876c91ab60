using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using System.Xml;
using GarreLix.Resources.Shared;

namespace GarreLix.Resources.Storage
{
	/// <summary>
	/// The kinds of resource storage a ResourceProvider can open, create, import and export.
	/// </summary>
	public enum StorageTypes
	{
		Unknown,
		None,
		Remote,
		UnifiedStorage,
		XmlUnifiedStorage,
		DotNetResources,
		DotNetResourcesDll,
		ResX,
		ResXDll,
		External
	}

	public enum ResultCode
	{
		Success,
		ObjectNotCreated,
		NotFound
	}

	/// <summary>
	/// How an edited item is to be written back (from the default_resitem_transaction_mode setting).
	/// </summary>
	public enum TransactionMode
	{
		None,
		Atomic,
		Reversible
	}

	public delegate void StorageChangedHandler(object sender, StorageTypes storageType);
	public delegate void ErrorRaisedHandler(object sender, ImportMessage message);

	/// <summary>
	/// What the provider knows about a storage kind.
	/// </summary>
	public class StorageMetaInfo
	{
		public string Name;
		public string Guid;
		public string CLSID;
		public string Description;
		public int Type;
		public string[] Extensions;
		public bool Writable = true;
		/// <summary>
		/// Items per page of a Unified (Lite) storage.
		/// </summary>
		public int PageSize = 50;
	}

	/// <summary>
	/// A message of an import, export or save; an empty Description means no error.
	/// </summary>
	public class ImportMessage
	{
		public string Description = "";
		public string ItemId;
	}

	public class StorageResult
	{
		public bool Success = true;
		public string Message = "";
	}

	/// <summary>
	/// A target language, by culture name.
	/// </summary>
	public class TargetDesc
	{
		public string Code;
	}

	/// <summary>
	/// Which items Commit makes final: a page (all when null) and a language (all when 0).
	/// </summary>
	public class ResourceCriteria
	{
		public string Page;
		public int Lang;
	}

	/// <summary>
	/// Looks up an item by ID and language; Text holds the text found or to import.
	/// </summary>
	public class ItemLookup
	{
		public string ID;
		public string Page;
		public int Lang;
		public string Text;
	}

	/// <summary>
	/// An element of the storage: its number, ID, page and the languages it has text in.
	/// </summary>
	public class ItemReference
	{
		public long Id;
		public string ID;
		public string Page;
		public int[] Languages;
		public bool Linked;
	}

	/// <summary>
	/// A link of an element to a folder sequence (see ItemRef).
	/// </summary>
	public class LinkedItem
	{
		public long Id;
		public long Sequence;
		public long FolderId;
	}

	public class ItemHistory
	{
		public DateTime Time;
		public int Lang;
		public string Text;
		public string Comment;
	}

	public class LanguageStats
	{
		public int Lang;
		public int Items;
		public int Translated;
	}

	public class QualityReport
	{
		public long Id;
		public decimal Score;
		public string Comment;
	}

	/// <summary>
	/// The items of one page, as the storage lists and loads them.
	/// </summary>
	public class PageQuery
	{
		/// <summary>The page name.</summary>
		public string Source;
		/// <summary>The IDs on the page.</summary>
		public string[] Data;
		/// <summary>The languages the page has text in.</summary>
		public int[] Translations;
	}

	/// <summary>
	/// One row of a page's translations, sorted by key.
	/// </summary>
	public class PageEntry : IComparable
	{
		public string Key;
		public TextItem Value;

		public int CompareTo(object obj)
		{
			return string.CompareOrdinal(Key, (obj as PageEntry).Key);
		}
	}

	/// <summary>
	/// A position in an ItemSource.
	/// </summary>
	public class ItemCursor
	{
		public byte[] resid;
		internal int index;
	}

	/// <summary>
	/// A selection of item IDs, walked with GetFirst and MoveNext.
	/// </summary>
	public class ItemSource
	{
		public List<string> Ids = new List<string>();

		public ItemSource(params string[] ids)
		{
			Ids.AddRange(ids);
		}

		public int Count()
		{
			return Ids.Count;
		}

		public ItemCursor GetFirst()
		{
			ItemCursor cursor = new ItemCursor();
			if(Ids.Count > 0) cursor.resid = ResourceIdHelper.ToBytes(Ids[0]);
			return cursor;
		}

		public bool MoveNext(ref ItemCursor cursor)
		{
			if(++cursor.index >= Ids.Count) return false;
			cursor.resid = ResourceIdHelper.ToBytes(Ids[cursor.index]);
			return true;
		}
	}

	/// <summary>
	/// Item IDs as the bytes the storage keys hold (UTF-8).
	/// </summary>
	public static class ResourceIdHelper
	{
		public static string ToId(byte[] resid)
		{
			return resid == null ? null : Encoding.UTF8.GetString(resid);
		}

		public static byte[] ToBytes(string id)
		{
			return Encoding.UTF8.GetBytes(id ?? "");
		}
	}

	/// <summary>
	/// An item of a resource storage: a text (TextItem) or a binary value (DataItem) of one ID in
	/// one language.
	/// </summary>
	public interface ResourceItem : IComparable
	{
		string ID { get; set; }
		string Page { get; set; }
		int Lang { get; set; }
		string CultureName { get; set; }
		string Translation { get; set; }
		string Value { get; set; }
		long RangeStart { get; set; }
		long RangeEnd { get; set; }
		bool Update { get; set; }
		TransactionMode TransactionMode { get; set; }
		bool IsDirty { get; set; }
		bool IsModified { get; set; }
		/// <summary>Forgets the previous modification once the item is saved.</summary>
		void ResetState();
	}

	public interface TextValue
	{
		string Text { get; set; }
	}

	public interface DataItemRef : ResourceItem
	{
		byte[] Data { get; set; }
	}

	/// <summary>
	/// A text kept under a text item (such as a variant of it).
	/// </summary>
	[Serializable]
	public class ResourceChildItem : TextItem
	{
	}

	/// <summary>
	/// A binary value of one ID in one language.
	/// </summary>
	[Serializable]
	public class DataItem : MediaItem, DataItemRef
	{
		public bool Special;
		public List<ResourceNode> Children;
		string page;
		int lang;
		string cultureName;
		string translation;
		TransactionMode transactionMode;

		string ResourceItem.ID { get { return ID; } set { ID = value; } }
		string ResourceItem.Page { get { return page; } set { page = value; } }
		int ResourceItem.Lang { get { return lang; } set { lang = value; } }
		string ResourceItem.CultureName { get { return cultureName; } set { cultureName = value; } }
		string ResourceItem.Translation { get { return translation; } set { translation = value; } }
		string ResourceItem.Value { get { return Data == null ? null : Convert.ToBase64String(Data); } set { Data = value == null ? null : Convert.FromBase64String(value); } }
		long ResourceItem.RangeStart { get { return StartOffset; } set { StartOffset = value; } }
		long ResourceItem.RangeEnd { get { return EndOffset; } set { EndOffset = value; } }
		TransactionMode ResourceItem.TransactionMode { get { return transactionMode; } set { transactionMode = value; } }
		bool ResourceItem.IsModified { get { return IsChanged; } set { IsChanged = value; } }
		void ResourceItem.ResetState() { PreviousModified = LastModified; }

		int IComparable.CompareTo(object obj)
		{
			return ResourceItemOrder.Compare(this, obj as ResourceItem);
		}

		public bool TryGetChanges(out DataItem changes)
		{
			changes = IsDirty ? this : null;
			return changes != null;
		}

		public override ContentBase CreateInstance()
		{
			return new DataItem();
		}
	}

	/// <summary>
	/// Items sort by ID, the special (source) item of an ID first, then by language.
	/// </summary>
	public static class ResourceItemOrder
	{
		public static bool IsSpecial(ResourceItem item)
		{
			return item is TextItem ? (item as TextItem).Special : item is DataItem && (item as DataItem).Special;
		}

		public static int Compare(ResourceItem a, ResourceItem b)
		{
			int c = string.CompareOrdinal(a.ID, b.ID);
			if(c != 0) return c;
			if(IsSpecial(a) != IsSpecial(b)) return IsSpecial(a) ? -1 : 1;
			return a.Lang.CompareTo(b.Lang);
		}
	}
}
