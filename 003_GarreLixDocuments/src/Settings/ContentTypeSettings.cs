/*
 * Holds a selected content subtype and an editable list of allowed text content types, both shown
 * in a property grid and serialized as a data contract. The first read of the list while it is
 * null fills it with five default entries. The grid ties the list's selected item to
 * ContentSubType. Clone builds a copy with its own list of cloned entries.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using System.Xml;
using System.Runtime.Serialization;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// Список допустимых типов текстового контента
	/// </summary>
	[DataContract(Name = "TextContentTypeList")]
	[PropertyGridExpand()]
	public class ContentTypeSettings : PropertyContainer
	{

		public override string DisplayName
		{
			get { return Documents.Properties.Resources.__226493593; }
		}

		#region Контент

		/// <summary>
		/// Тип контента
		/// </summary>
		[PropertyGridMember(Category = "[res:]Selection", DisplayName = "[res:]_1714770691")]
		[DataMember(Name = "ContentSubType")]
		public string ContentSubType
		{
			get { return contentSubType; }
			set { contentSubType = value; }
		}
		private string contentSubType;

		/// <summary>
		/// Допустимые типы контента
		/// </summary>
		[DataMember(Name = "ContentTypes")]
		[PropertyGridMember(Category = "[res:]_551025441", DisplayName = "[res:]List", IsExpandable = true,
			ExpandByDefault = true, SelectedItemProperty = "ContentSubType"), PropertyGridList(CanAdd = false, PageSize = 20)]
		public GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<string>> ContentTypes
		{
			get
			{
				// Runs when nothing was assigned or deserialized, and again if null is assigned
				// later. Each wrapper pairs a stored value, such as "plain", with a resource
				// caption key.
				if (ContentTypeItems == null)
				{
					ContentTypeItems = new UIControls.EditableList<UIControls.ItemWrapper<string>>();
					ContentTypeItems.Add(new UIControls.ItemWrapper<string>("plain", "[res:]__1219491056"));
					ContentTypeItems.Add(new UIControls.ItemWrapper<string>("xml", "[res:]XmlText"));
					ContentTypeItems.Add(new UIControls.ItemWrapper<string>("html", "[res:]_1860798587"));
					ContentTypeItems.Add(new UIControls.ItemWrapper<string>("xaml", "[res:]_2065186915"));
					ContentTypeItems.Add(new UIControls.ItemWrapper<string>("maml", "[res:]MamlText"));
				}
				return ContentTypeItems;
			}
			set { ContentTypeItems = value; }
		}
		public GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<string>> ContentTypeItems = null;
		#endregion

		public override PropertyContainer Clone()
		{
			var copy = new ContentTypeSettings();
			copy.ContentSubType = this.ContentSubType;
			// An empty list is assigned first, so the copy's getter does not seed its own five
			// defaults, which would then sit beside the cloned entries. Reading this.ContentTypes
			// can seed the defaults on the source if its list is still null.
			copy.ContentTypes = new UIControls.EditableList<UIControls.ItemWrapper<string>>();
			foreach (var subItem in this.ContentTypes)
				copy.ContentTypes.Add(subItem.Clone());
			return copy;
		}
	}
}
