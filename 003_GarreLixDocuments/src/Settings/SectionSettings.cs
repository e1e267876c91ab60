/*
 * Describes a document section: a title block style, an optional body of any content part type,
 * and a list of XML namespace entries, all editable in a property grid. CreateCopy makes a new
 * instance and fills it through Clone. Clone copies the base settings first and then the section
 * parts. MatchesSettings compares the base settings, title, body and namespaces in turn, and
 * returns false at the first difference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.IO;
using System.Runtime.Serialization;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// Параметры секции документа
	/// </summary>
	[DataContract(Name = "SectionSettings")]
	[PropertyGridExpand()]
	public class SectionSettings : ContentPartSettings
	{

		public override string DisplayName17
		{
			get { return Documents.Properties.Resources.Section; }
		}

		/// <summary>
		/// Заголовок секции
		/// </summary>
		[DataMember(Name = "Title")]
		[PropertyGridMember(Category = "[res:]Title/[res:]Style", DisplayName = "[res:]Style")]
		public BlockSettings Title
		{
			// Created on first read, so Clone and MatchesSettings can call Title members without a
			// null check.
			get { if (title == null) title = new BlockSettings(); return title; }
			set { title = value; }
		}
		private BlockSettings title = null;

		/// <summary>
		/// Содержимое секции
		/// </summary>
		[DataMember(Name = "Body")]
		[PropertyGridMember(Category = "[res:]__636428559/[res:]Style", DisplayName = "[res:]Style", IsExpandable = true, ExpandByDefault = true)]
		public ContentPartSettings Body
		{
			get { return body; }
			set { body = value; }
		}
		private ContentPartSettings body = null;

		#region Пространства имен XML
		/// <summary>
		/// пространства имен XML
		/// </summary>
		[DataMember(Name = "XNameSpaces")]
		[PropertyGridMember(Category = "[res:]XNameSpace", DisplayName = "[res:]List", IsExpandable = true,
			ExpandByDefault = true), PropertyGridList(PageSize = 5)]
		public GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<XNameSpaceSettings>> XNameSpaces
		{
			get
			{
				if (xNameSpaces == null)
					xNameSpaces =
						new GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<XNameSpaceSettings>>();
				return xNameSpaces;
			}
			set { xNameSpaces = value; }
		}
		private GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<XNameSpaceSettings>> xNameSpaces = null;
		#endregion


		public override DocumentSettings CreateCopy()
		{
			var copy = new SectionSettings();
			copy.Clone(this);
			return copy;
		}

		public override void Clone(DocumentSettings source)
		{
			// Title is filled in place through the existing BlockSettings instance, not replaced.
			// When the source body is null, this section's current body stays as it is.
			base.Clone(source);
			if (source is SectionSettings)
			{
				SectionSettings section = source as SectionSettings;
				Title.Clone(section.Title);
				if (section.Body != null)
				{
					// The body is rebuilt as a copy of the same type as the source
					// body, rather than sharing the source's object.
					body = (ContentPartSettings)section.Body.CreateCopy();
				}

				// Reads the source's field rather than its property, so an empty list is not
				// created on the source. Entries are appended, so any namespaces this section
				// already holds remain.
				if (section.xNameSpaces != null)
				{
					XNameSpaceSettings nameSpace;
					foreach (var item in section.XNameSpaces)
					{
						// Each entry is rebuilt field by field with the original caption, so the
						// copy shares no namespace objects with the source.
						nameSpace = new XNameSpaceSettings();
						nameSpace.Prefix = item.Item.Prefix;
						nameSpace.NamespaceUri = item.Item.NamespaceUri;
						nameSpace.ClrNamespace = item.Item.ClrNamespace;
						XNameSpaces.Add(new ItemWrapper<XNameSpaceSettings>(nameSpace, item.Caption));
					}
				}
			}
		}

		public override bool MatchesSettings(DocumentSettings other)
		{
			if (!base.MatchesSettings(other))
				return false;
			if (!(other is SectionSettings))
				return false;
			SectionSettings section = other as SectionSettings;
			if (!Title.MatchesSettings(section.Title))
				return false;
			// Both bodies null counts as a match. If exactly one is null, or the two differ, the
			// sections do not match.
			if (((Body != null) || (section.Body != null)) && ((Body == null) || (section.Body == null) || (!Body.MatchesSettings(section.Body))))
				return false;
			// Namespaces are compared by position: the same entries in a different order count as
			// not matching.
			if (XNameSpaces.Count != section.XNameSpaces.Count)
				return false;
			for (int i1 = 0; i1 < XNameSpaces.Count; i1++)
			{
				var own = XNameSpaces[i1].Item;
				var others = section.XNameSpaces[i1].Item;
				if (!(own.MatchesSettings(others)))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Adds nothing to the base output, so section-specific settings are not written here.
		/// </summary>
		public override void WriteTo(TextWriter writer, Dictionary<string, Boolean> written)
		{
			base.WriteTo(writer, written);
		}
	}
}
