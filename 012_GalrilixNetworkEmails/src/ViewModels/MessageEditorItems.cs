/*
 * Holds the small view-model items behind a message editor: option pairs for pickers, toolbar
 * button descriptors, file attachments, template parts such as signatures, and ordered references
 * to those parts. EmailAttachment reads its bytes lazily from disk, or takes them as base64 CDATA
 * embedded in XML. TemplatePart owns a list of attachments and writes them as data/item children.
 * Each persistable type fills itself from a node with LoadFromXml and writes back into an existing
 * or empty node with SaveToXml, which returns whether the node changed. Owners are held through
 * weak references, so an item does not by itself keep its editor alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using NS.MVVM;
using Microsoft.Win32;
using System.Xml;

namespace Galrilix.Network.Emails.ViewModels {
	/// <summary>Candidate list items</summary>
	public class ContentKindOption {
		private OptionKind kind = OptionKind.Unknown;
		private string label = null;
		/// <summary>Kind of the candidate</summary>
		public OptionKind Kind {
			get { return kind; }
			set {
				kind = value;
			}
		}
		/// <summary>Display label</summary>
		public string Label {
			get { return label; }
			set { label = value; }
		}

		/// <summary>
		/// The label comes first and the kind second, the reverse of the property order above.
		/// </summary>
		public ContentKindOption(string label, OptionKind kind) {
			Kind = kind;
			Label = label;
		}
	}
	public class MessageToolbarEntry : ObservableViewModel {
		/// <summary>
		/// The kind is written straight to the field. The Label and Tip setters raise no change
		/// notification, so later changes are not announced to bindings.
		/// </summary>
		public MessageToolbarEntry(ForwardType kind, string label, string tip) { this.kind = kind; Label = label; Tip = tip; }
		/// <summary>Defines button function</summary>
		public ForwardType Kind {
			get { return kind; }
			set { kind = value; }
		}
		private ForwardType kind = ForwardType.EmbedMessage;

		private string label = null;
		/// <summary>Display label</summary>
		public string Label {
			get { return label; }
			set { label = value; }
		}

		private string tip = null;
		/// <summary>Tool tip</summary>
		public string Tip {
			get { return tip; }
			set { tip = value; }
		}

		private bool isSubMessageActive = false;
		/// <summary>If true, this sub-message is selected</summary>
		public bool IsSubMessageActive {
			// Only entries of kind SubMessage carry an active state. For any other kind the getter
			// reports false and the setter ignores the value, and a notification is raised only
			// when the stored state actually flips.
			get {
				if (kind == ForwardType.SubMessage)
					return isSubMessageActive;
				else
					return false;
			}
			set {
				if (kind == ForwardType.SubMessage)
				{
					if (isSubMessageActive != value)
					{
						isSubMessageActive = value;
						RaisePropertyChanged("IsSubMessageActive");
					}
				}
			}
		}
	}
	public class ToolbarItem : ObservableViewModel {
		/// <summary>
		/// Same shape as MessageToolbarEntry, but keyed by ReplyType and without an active state;
		/// none of these setters raises change notifications.
		/// </summary>
		public ToolbarItem(ReplyType kind, string label, string tip) { this.kind = kind; Label = label; Tip = tip; }
		/// <summary>Defines button function</summary>
		public ReplyType Kind {
				get { return kind; }
				set { kind = value; }
		}
		ReplyType kind;
		private string label = null;
		/// <summary>Display label</summary>
		public string Label {
			get { return label; }
			set { label = value; }
		}

		private string tip = null;
		/// <summary>Tool tip</summary>
		public string Tip {
			get { return tip; }
			set { tip = value; }
		}
	}
	public class SegmentKindOption {
		public SegmentKindOption(string label, EditorKind kind) {
			Kind = kind;
			Label = label;
		}
		private EditorKind kind = EditorKind.Unknown;
		/// <summary>Kind of the candidate</summary>
		public EditorKind Kind {
			get { return kind; }
			set {
				kind = value;
			}
		}
		private string label = null;
		/// <summary>Display label</summary>
		public string Label {
			get { return label; }
			set { label = value; }
		}
	}
	/// <summary>
	/// File attachment of a message
	/// </summary>
	public class EmailAttachment : ObservableViewModel {
		/// <summary>Owning message editor</summary>
		public MessageEditorViewModel Owner {
			// Resolves the weak reference and yields null when no owner was set, when the editor
			// has been collected, or when the target is not a MessageEditorViewModel; assigning
			// null drops the reference entirely.
			get { return owner == null ? null : owner.Target as MessageEditorViewModel; }
			set { owner = value == null ? null : new WeakReference(value); }
		}

		#region === Properites ===
		private WeakReference owner = null;
		/// <summary>
		/// mime type of attechment, text/html or image/x-ms-bmp
		/// </summary>
		public string ContentType {
			get { return contentType; }
			set {
				if (contentType != value) { contentType = value; RaisePropertyChanged("ContentType"); }
			}
		}

		/// <summary>File name of the attachment</summary>
		public string FileName {
			get { return fileName; }
			set {
				if (fileName != value) { fileName = value; RaisePropertyChanged("FileName"); }
			}
		}
		/// <summary>Full path of the attached file</summary>
		public string FilePath {
			get { return filePath; }
			set {
				if (filePath != value) { filePath = value; RaisePropertyChanged("FilePath"); }
			}
		}
		/// <summary>file size of the attachments</summary>
		public int FileSize {
			get { return fileSize; }
			set {
				if (fileSize != value) { fileSize = value; RaisePropertyChanged("FileSize"); }
			}
		}
		private string contentType = "";
		private string fileName = "";
		private string filePath = "";
		private int fileSize = 0;
		/// <summary>Get the attechments in binary</summary>
		public byte[] Data {
			get {
				// The whole file is read once, on first access, and cached in data, so later
				// changes to FilePath do not reload it. If LoadFromXml already embedded bytes the
				// file is not read at all, and with neither a file nor embedded bytes the result
				// is null.
				if (data == null && !string.IsNullOrEmpty(FilePath) && System.IO.File.Exists(FilePath))
				{
					using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
					{
						data = new byte[(int)fs.Length];
						fs.Read(data, 0, data.Length);
						fs.Close();
					}
				}
				return data;
			}
		}
		#endregion
		#region === Function ===
		public static EmailAttachment FromFile(string path) {
			EmailAttachment att = new EmailAttachment();
			// The extension runs from the last dot to the end and keeps the dot. For example,
			// C:\docs\report.PDF gives .PDF, which is lowercased to .pdf for the HKEY_CLASSES_ROOT
			// lookup; a path with no dot skips the registry.
			string ext = path.LastIndexOf('.') == -1 ? null : path.Substring(path.LastIndexOf('.'));
			RegistryKey rk = ext == null ? null : Registry.ClassesRoot.OpenSubKey(ext.ToLower());
			if (rk != null) {
				// When the extension is registered, the Content Type value of its key supplies the
				// MIME type, and the key is closed after reading.
				if (rk.GetValue("Content Type") != null)
					att.ContentType = rk.GetValue("Content Type") as string;
				rk.Close();
			}
			// This fallback applies when the registry gave nothing: .rar gets its own type, and
			// anything else, including no extension, becomes application/octet-stream.
			if (string.IsNullOrEmpty(att.ContentType))
				switch ((ext ?? "").ToLower()) {
					case ".rar": att.ContentType = "application/x-rar-compressed"; break;
					default: att.ContentType = "application/octet-stream"; break;
				}
			// FileInfo.Length throws if the file does not exist, so the path must name an existing
			// file. The name is the text after the last backslash, which gives report.PDF in the
			// example above.
			FileInfo fi = new FileInfo(path);
			att.FileName = path.Substring(path.LastIndexOf('\\') + 1);
			att.FilePath = path;
			att.FileSize = (int)fi.Length;
			return att;
		}
		/// <summary>
		/// Reading Data here triggers the lazy file load. The full FilePath, not just FileName, is
		/// passed as the file name, and contentId is optional.
		/// </summary>
		public LumiSoft.Net.Mime.Mime.AttachmentData ToAttachmentData(string contentId = null) {
			return new LumiSoft.Net.Mime.Mime.AttachmentData(){
				contentId = contentId,
				fileName = FilePath,
				mimeType = ContentType,
				databf = Data
			};
		}
		public void LoadFromXml(XmlNode node) {
			// All three attributes must be present, since each is dereferenced without a null
			// check. A file_size that does not parse as an int leaves FileSize at its current
			// value.
			ContentType = node.Attributes["mime_type"].Value;
			FilePath = node.Attributes["file_path"].Value;
			int fs;
			if (int.TryParse(node.Attributes["file_size"].Value, out fs))
				FileSize = fs;
			// The display name is rebuilt from the path, because it is not stored in the XML.
			FileName = FilePath.Substring(FilePath.LastIndexOf('\\') + 1);
			// The first CDATA child holds the file bytes in base64. Decoding them straight into
			// the cache means Data returns these bytes without reading the disk.
			foreach (XmlNode child in node.ChildNodes) {
				if (child.NodeType == XmlNodeType.CDATA) {
					data = Convert.FromBase64String((child as XmlCDataSection).Value);
					break;
				}
			}
		}
		/// <summary>
		/// Writes the mime_type, file_path and file_size attributes plus a base64 CDATA body,
		/// creating whatever is missing. Returns true when anything was added or differs from what
		/// the node held.
		/// </summary>
		public bool SaveToXml(XmlNode node) {
			bool isDirty = false;
			XmlAttribute att = node.Attributes["mime_type"];
			if (att == null) {
				att = node.OwnerDocument.CreateAttribute("mime_type");
				att.Value = ContentType;
				node.Attributes.Append(att);
				isDirty = true;
			} else {
				// A plain assignment is enough because this is the first check; later checks OR
				// into the flag, so a single difference keeps the result true.
				isDirty = att.Value != ContentType;
				att.Value = ContentType;
			}
			att = node.Attributes["file_path"];
			if (att == null) {
				att = node.OwnerDocument.CreateAttribute("file_path");
				att.Value = FilePath;
				node.Attributes.Append(att);
				isDirty = true;
			} else {
				isDirty = isDirty || att.Value != FilePath;
				att.Value = FilePath;
			}
			att = node.Attributes["file_size"];
			if (att == null) {
				att = node.OwnerDocument.CreateAttribute("file_size");
				att.Value = FileSize.ToString();
				node.Attributes.Append(att);
				isDirty = true;
			} else {
				isDirty = isDirty || att.Value != FileSize.ToString();
				att.Value = FileSize.ToString();
			}
			XmlCDataSection ch;
			bool hasFound = false;
			string bsc;
			// Every CDATA child is visited, not just the first. Each is compared with the base64
			// of Data and rewritten when this comparison or any earlier one found a change.
			foreach (XmlNode child in node.ChildNodes) {
				if (child.NodeType == XmlNodeType.CDATA) {
					hasFound = true;
					bsc = Convert.ToBase64String(Data);
					isDirty = isDirty || bsc != (child as XmlCDataSection).Value;
					if (isDirty)
						(child as XmlCDataSection).Value = bsc;
				}
			}
			// When there is no body yet, one is appended, encoded with line breaks.
			if (!hasFound) {
				ch = node.OwnerDocument.CreateCDataSection(Convert.ToBase64String(Data, Base64FormattingOptions.InsertLineBreaks));
				node.AppendChild(ch);
				isDirty = true;
			}
			return isDirty;
		}
		private byte[] data = null;
		#endregion
	}
	/// <summary>
	/// Template part of a message, such as a signature
	/// </summary>
	public class TemplatePart : ObservableViewModel {
		/// <summary>Owning message editor</summary>
		public MessageEditorViewModel Owner {
			get { return owner == null ? null : owner.Target as MessageEditorViewModel; }
			set { owner = value == null ? null : new WeakReference(value); }
		}
		private WeakReference owner = null;
		private string id = null;
		/// <summary>Unique id of the part</summary>
		public string Id {
			// When no id was set or loaded, a new GUID is generated on the first read and kept, so
			// the part has a stable id from then on.
			get {
				if (id == null)
					id = Guid.NewGuid().ToString();
				return id;
			}
			set { id = value; }
		}
		private SignatureFormat kind = SignatureFormat.TextSig;
		public SignatureFormat Kind {
			get { return kind; }
			set {
				if (kind != value) {
					kind = value; RaisePropertyChanged("Kind");
				}
			}
		}
		private string name = "";
		/// <summary>_name_ of the property</summary>
		public string Name {
			get { return name; }
			set {
				if (name != value) { name = value; RaisePropertyChanged("Name"); }
			}
		}
		private string style = "";
		/// <summary>Style of the part</summary>
		public string Style {
			get { return style; }
			set {
				if (style != value) { style = value; RaisePropertyChanged("Style"); }
			}
		}
		private string text = "";
		/// <summary>_Content_ of the property</summary>
		public string Text {
			get { return text; }
			set {
				if (text != value) { text = value; RaisePropertyChanged("Text"); }
			}
		}

		/// <summary>
		/// Stays null until items are loaded or assigned; SaveToXml treats null as meaning no data
		/// element at all.
		/// </summary>
		private List<EmailAttachment> items;
		/// <summary>Nested attachments</summary>
		public List<EmailAttachment> Items { get => items; set => items = value; }
		/// <summary>읽기</summary>
		public void LoadFromXml(XmlNode node) {
			// The id attribute is optional. The type attribute must name a SignatureFormat member
			// and the name attribute must be present, otherwise parsing throws.
			if (node.Attributes["id"] != null) id = node.Attributes["id"].Value;
			Kind = (SignatureFormat)Enum.Parse(typeof(SignatureFormat), node.Attributes["type"].Value);
			Name = node.Attributes["name"].Value;
			// Only the first CDATA child of style is used. Without a style element, Style keeps
			// its current value, unlike Text below, which is reset to empty.
			XmlNode styleNode = node.SelectSingleNode("style");
			if (styleNode != null) {
				foreach (XmlNode child in styleNode.ChildNodes) {
					if (child.NodeType == XmlNodeType.CDATA) {
						Style = (child as XmlCDataSection).Value;
						break;
					}
				}
			}
			styleNode = node.SelectSingleNode("text");
			if (styleNode != null) {
				foreach (XmlNode child in styleNode.ChildNodes) {
					if (child.NodeType == XmlNodeType.CDATA) {
						Text = (child as XmlCDataSection).Value;
						break;
					}
				}
			} else Text = "";
			// Each data/item element becomes a new attachment appended to Items, so loading into a
			// part that already has items adds to them instead of replacing them.
			XmlNodeList dataItems = node.SelectNodes("data/item");
			if (dataItems != null) {
				foreach (XmlNode item in dataItems) {
					EmailAttachment p = new EmailAttachment();
					p.LoadFromXml(item);
					if (Items == null) Items = new List<EmailAttachment>();
					Items.Add(p);
				}
			}
		}
		/// <summary>
		/// Template part XML format
		/// </summary>
		/// <example>
		/// 	<p id="8cae954b-a732-42c8-abc7-fd49a5efbb60" type="TextSig" name="">
		/// 		<style>Using CDATA</style>
		/// 		<text>Using CDATA</text>
		/// 		<data>
		/// 			<item mime_type="text/html" file_path="" file_size="0">Base64EncodedData in CDATA</item>
		/// 		</data>
		/// 	</p>
		/// </example>
		/// <param name="node"></param>
		/// <returns>True if the XmlNode got changed</returns>
		/// <exception cref="System.IO.IOException">If there is any disk access error</exception>
		public bool SaveToXml(XmlNode node) {
			bool isDirty = false;
			XmlAttribute att = node.Attributes["id"];
			if (att == null) {
				att = node.OwnerDocument.CreateAttribute("id");
				att.Value = Id;
				// A newly created id is inserted ahead of any existing attributes so that it comes
				// first.
				if (node.Attributes.Count > 0)
					node.Attributes.InsertBefore(att, node.Attributes[0]);
				else
					node.Attributes.Append(att);
				isDirty = true;
			} else { isDirty = att.Value != Id; att.Value = Id; }
			att = node.Attributes["type"];
			if (att == null) {
				att = node.OwnerDocument.CreateAttribute("type");
				att.Value = Kind.ToString();
				node.Attributes.Append(att);
				isDirty = true;
			} else {
				isDirty = isDirty || att.Value != Kind.ToString();
				att.Value = Kind.ToString();
			}
			att = node.Attributes["name"];
			if (att == null) {
				att = node.OwnerDocument.CreateAttribute("name");
				att.Value = Name;
				node.Attributes.Append(att);
				isDirty = true;
			} else {
				isDirty = isDirty || att.Value != Name;
				att.Value = Name;
			}
			// Style and text are handled alike. If the element is absent it is created with a
			// CDATA body. Otherwise its first CDATA child is compared and overwritten, and a CDATA
			// section is added when there is none.
			XmlNode c = node.SelectSingleNode("style");
			XmlCDataSection ch;
			if (c == null) {
				c = node.OwnerDocument.CreateElement("style");
				node.AppendChild(c);
				ch = node.OwnerDocument.CreateCDataSection(Style);
				c.AppendChild(ch);
				isDirty = true;
			} else {
				bool hasFound = false;
				foreach (XmlNode child in c.ChildNodes) {
					if (child.NodeType == XmlNodeType.CDATA) {
						hasFound = true;
						isDirty = isDirty || (child as XmlCDataSection).Value != Style;
						(child as XmlCDataSection).Value = Style;
						break;
					}
				}
				if (!hasFound) {
					ch = node.OwnerDocument.CreateCDataSection(Style);
					c.AppendChild(ch);
					isDirty = true;
				}
			}
			c = node.SelectSingleNode("text");
			if (c == null) {
				c = node.OwnerDocument.CreateElement("text");
				node.AppendChild(c);
				ch = node.OwnerDocument.CreateCDataSection(Text);
				c.AppendChild(ch);
				isDirty = true;
			} else {
				bool hasFound = false;
				foreach (XmlNode child in c.ChildNodes) {
					if (child.NodeType == XmlNodeType.CDATA) {
						hasFound = true;
						isDirty = isDirty || (child as XmlCDataSection).Value != Text;
						(child as XmlCDataSection).Value = Text;
						break;
					}
				}
				if (!hasFound) {
					ch = node.OwnerDocument.CreateCDataSection(Text);
					c.AppendChild(ch);
					isDirty = true;
				}
			}
			// Attachments are not compared. Whenever Items is set, the data element is created or
			// cleared and every item is written anew, so the result is true; the per-item
			// SaveToXml results are ignored.
			if (Items != null) {
				XmlNode w = node.SelectSingleNode("data");
				if (w == null) {
					w = node.OwnerDocument.CreateElement("data");
					node.AppendChild(w);
					XmlNode item;
					foreach (EmailAttachment pp in Items) {
						{ EmailAttachment p = pp; item = node.OwnerDocument.CreateElement("item"); w.AppendChild(item); p.SaveToXml(item); }
					}
					isDirty = true;

				} else {
					w.RemoveAll();
					XmlNode item;
					foreach (EmailAttachment pp in Items)
					{
						{ EmailAttachment p = pp; item = node.OwnerDocument.CreateElement("item"); w.AppendChild(item); p.SaveToXml(item); }
					}
					isDirty = true;
				}
			} else {
				// With no Items, an existing data element is removed so that earlier attachments
				// do not remain in the XML.
				XmlNode w = node.SelectSingleNode("data");
				if (w != null) {
					node.RemoveChild(w);
					isDirty = true;
				}
			}
			return isDirty;
		}
	}
	/// <summary>
	/// Reference to a template part, with its display order
	/// </summary>
	public class TemplateReference : ObservableViewModel {
		/// <summary>Owning view model</summary>
		public ObservableViewModel Owner {
			// Any ObservableViewModel can own a reference, not only a message editor; the getter
			// returns null once the owner is collected.
			get { return owner == null ? null : owner.Target as ObservableViewModel; }
			set { owner = value == null ? null : new WeakReference(value); }
		}
		private WeakReference owner = null;
		private string reference = null;
		/// <summary>The identitiy of _model attached in this location</summary>
		public string Reference {
			get { return reference; }
			set {
				if (reference != value) { reference = value; RaisePropertyChanged("Reference"); }
			}
		}
		private int order = 0;
		/// <summary>The order that this message beign locate, when displaying content, the lower the order, the firster display location will be.</summary>
		public int Order {
			get { return order; }
			set {
				if (order != value) {
					order = value; RaisePropertyChanged("Order");
				}
			}
		}
		/// <summary>
		/// IsVisible is neither loaded nor saved, so it lives only in memory.
		/// </summary>
		private bool isVisible = false;
		/// <summary>If true, the referenced part is visible</summary>
		public bool IsVisible {
			get { return isVisible; }
			set {
				if (isVisible != value) {
					isVisible = value; RaisePropertyChanged("IsVisible");
				}
			}
		}
		/// <summary>읽기</summary>
		public void LoadFromXml(XmlNode node) {
			// Both the ref and order attributes are required, and order must parse as an int or
			// int.Parse throws.
			XmlAttribute att;
			att = node.Attributes["ref"];
			Reference = att.Value;
			att = node.Attributes["order"];
			Order = int.Parse(att.Value);
		}
		/// <summary>
		/// Writes ref and order and returns true when either was created or differs. The ref
		/// attribute is overwritten only when it differs, while order is always rewritten.
		/// </summary>
		public bool SaveToXml(XmlNode node) {
			bool isDirty = false;
			XmlAttribute att = node.Attributes["ref"];
			if (att == null) {
				att = node.OwnerDocument.CreateAttribute("ref");
				att.Value = Reference;
				node.Attributes.Append(att);
				isDirty = true;
			} else {
				isDirty = att.Value != Reference;
				if (isDirty) att.Value = Reference;
			}
			att = node.Attributes["order"];
			if (att == null) {
				att = node.OwnerDocument.CreateAttribute("order");
				att.Value = Order.ToString();
				node.Attributes.Append(att);
				isDirty = true;
			} else {
				isDirty = isDirty || att.Value != Order.ToString();
				att.Value = Order.ToString();
			}
			return isDirty;
		}
	}
}
