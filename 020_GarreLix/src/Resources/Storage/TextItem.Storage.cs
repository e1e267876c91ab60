using System;
using System.Collections.Generic;
using GarreLix.Resources.Storage;

namespace GarreLix.Resources.Shared
{
	/// <summary>
	/// A text item as a resource storage keeps it: one ID (ContentBase.ID) on a page
	/// (ContentBase.Group) in one language.
	/// </summary>
	public partial class TextItem : ResourceItem, TextValue
	{
		/// <summary>
		/// The source text of an ID, which the translations are made from.
		/// </summary>
		public bool Special;
		public List<ResourceChildItem> Children;
		int lang;
		string cultureName;
		string translation;
		TransactionMode transactionMode;

		string ResourceItem.ID { get { return ID; } set { ID = value; } }
		string ResourceItem.Page { get { return Group; } set { Group = value; } }
		int ResourceItem.Lang { get { return lang; } set { lang = value; } }
		string ResourceItem.CultureName { get { return cultureName; } set { cultureName = value; } }
		string ResourceItem.Translation { get { return translation; } set { translation = value; } }
		string ResourceItem.Value { get { return Text; } set { Text = value; } }
		long ResourceItem.RangeStart { get { return StartOffset; } set { StartOffset = value; } }
		long ResourceItem.RangeEnd { get { return EndOffset; } set { EndOffset = value; } }
		TransactionMode ResourceItem.TransactionMode { get { return transactionMode; } set { transactionMode = value; } }
		bool ResourceItem.IsModified { get { return IsChanged; } set { IsChanged = value; } }
		void ResourceItem.ResetState() { PreviousModified = LastModified; }

		int IComparable.CompareTo(object obj)
		{
			return ResourceItemOrder.Compare(this, obj as ResourceItem);
		}

		/// <summary>
		/// The item itself when its text changed since it was last saved.
		/// </summary>
		public bool TryGetChanges(out TextItem changes)
		{
			changes = IsDirty ? this : null;
			return changes != null;
		}
	}
}
