/*
 * Holds the state of one email being composed: subject, priority, message type, the plain, HTML
 * and XAML bodies, attachments, CSS group and signature. Each setter raises a change notification
 * for data binding when the value really changes. Owner, an EmailDocument held weakly, supplies
 * the shared signature and CSS lists, the markup languages and the editors, so it must be set
 * before most members are used. ReadFromXml fills the properties from a stored message node, and
 * WriteToXml writes them back in place and reports whether anything differed. Choosing a message
 * type restores a signature from the remembered ids, and choosing a signature updates those ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml;

using Microsoft.Win32;

using NS.MVVM;

using Res = Galrilix.Network.Emails.Properties.Resources;

namespace Galrilix.Network.Emails.ViewModels
{
	public class MessageViewModel :
	ObservableViewModel
	{
		#region Binding with other view models

		/// <summary>
		/// A weak reference lets the document be collected even while this view model still points
		/// to it; Owner then reads as null.
		/// </summary>
		private WeakReference _Editor = null;
		public EmailDocument Owner
		{
			// Returns null when never set or when the target has been collected; members that use
			// Owner._SignatureSettings or the editors then throw a NullReferenceException.
			get { return _Editor == null ? null : _Editor.Target as EmailDocument; }
			set { _Editor = value == null ? null : new WeakReference(value); }
		}

		#endregion

		public EditorMode Mode
		{
			get { return _State; }
			set
			{
				if (_State != value)
				{
					_State = value;
					RaisePropertyChanged("Mode");
				}
			}
		}
		/// <summary>
		/// Mode starts as Editing; the setter only notifies when the value differs.
		/// </summary>
		private EditorMode _State = EditorMode.Editing;


		public ComposeAction Operation
		{
			get { return MailN_actType; }
			set
			{
				// Unlike the other properties, this setter raises no change notification.
				MailN_actType = value;
			}
		}
		private ComposeAction MailN_actType = ComposeAction.NewMessage;


		public string Subject
		{
			get { return _MsgName; }
			set
			{
				if (_MsgName != value)
				{
					_MsgName = value;
					RaisePropertyChanged("Subject");
				}
			}
		}
		private string _MsgName = "";


		#region Priority properties

		/// <summary>
		/// Null means no priority was chosen; WriteToXml then stores an empty priority attribute,
		/// and HasContent counts any non-null value as content.
		/// </summary>
		public PriorityOption SelectedPriority
		{
			get
			{
				return _SelectedPriority;
			}
			set
			{
				if (_SelectedPriority != value)
				{
					_SelectedPriority = value;
					RaisePropertyChanged("SelectedPriority");
				}
			}
		}
		private PriorityOption _SelectedPriority = null;

		public PriorityOption[] Priorities
		{
			get
			{
				// Built once on first read; each ImportanceLevel appears exactly once, so the
				// SingleOrDefault lookups in ReadFromXml find at most one match.
				if (_MsgPriorities == null) _MsgPriorities = new PriorityOption[] {
					new PriorityOption(Res.__295899542, ImportanceLevel.Highest),
					new PriorityOption(Res._715814724, ImportanceLevel.High),
					new PriorityOption(Res.__1483939900, ImportanceLevel.Normal),
					new PriorityOption(Res.__618248941, ImportanceLevel.Low),
					new PriorityOption(Res._1001968355, ImportanceLevel.Lowest)
				};
				return _MsgPriorities;
			}
		}
		private PriorityOption[] _MsgPriorities = null;

		#endregion


		#region Forward mode

		public EnvelopeOption SelectedForward
		{
			get
			{
				// The getter never returns null: an unset backing field, or one set to null,
				// becomes ForwardOptions[1], the EmbedMessage entry, without raising a
				// notification.
				if (_ForwBodyMode == null) _ForwBodyMode = ForwardOptions[1];
				return _ForwBodyMode;
			}
			set
			{
				if (_ForwBodyMode != value)
				{
					_ForwBodyMode = value;
					RaisePropertyChanged("SelectedForward");
				}
			}
		}

		public EnvelopeOption[] ForwardOptions
		{
			get
			{
				// The two embed modes, each with two resource strings; index 1 is the default
				// picked by SelectedForward.
				if (_ForwwardModes == null) _ForwwardModes = new EnvelopeOption[] {
					new EnvelopeOption(MessageEmbedMode.SubMessage, Res.__1530817492, Res._77495298),
					new EnvelopeOption(MessageEmbedMode.EmbedMessage, Res.__283488231, Res.__1707872916)
				};
				return _ForwwardModes;
			}
		}
		private EnvelopeOption _ForwBodyMode = null;
		private EnvelopeOption[] _ForwwardModes = null;

		#endregion


		#region Replied content

		public RepliedOption SelectedReplied
		{
			get
			{
				// Defaults to the single TextInfoInOld entry, and falls back to it again after a
				// null is set, so WriteToXml can read SelectedReplied.Type without a null check.
				if (_ReplyAuthorModel == null) _ReplyAuthorModel =
					RepliedOptions.Where(d => d.Type == OldContentMode.TextInfoInOld).SingleOrDefault();
				return _ReplyAuthorModel;
			}
			set
			{
				if (_ReplyAuthorModel != value)
				{
					_ReplyAuthorModel = value;
					RaisePropertyChanged("SelectedReplied");
				}
			}
		}

		public RepliedOption[] RepliedOptions
		{
			get
			{
				if (_AuthorModels == null) _AuthorModels = new RepliedOption[] {
					new RepliedOption(OldContentMode.NothingInOld, Res._1973027820, Res.__46064807),
					new RepliedOption(OldContentMode.TextInfoInOld, Res.__958129520, Res.__1062674687),
					new RepliedOption(OldContentMode.AnythingInOld, Res.__1018251932, Res.__778102591)
				};
				return _AuthorModels;
			}
		}
		private RepliedOption _ReplyAuthorModel = null;
		private RepliedOption[] _AuthorModels = null;
		#endregion


		#region MessageType

		public MessageTypeOption SelectedMessageType
		{
			get
			{
				return _MsgType;
			}
			set
			{
				if (_MsgType != value)
				{
					_MsgType = value;
					RaisePropertyChanged("SelectedMessageType");

					// Switching type restores the signature remembered for that format from the
					// owner's shared list, matched by both format and Id. SingleOrDefault throws
					// if two entries share that format and Id, and gives null if none matches.
					// Setting Signature to null clears both remembered ids, so a switch to Image,
					// Audio or Video, or a failed lookup, forgets both. Example: with
					// TextSignature "a" and HtmlSignature "b", switching Plain to Rich selects b
					// and keeps "a"; switching on to Audio clears both.
					if (value != null)
					{
						// pick the signature remembered for the new message type
						switch (value.Type)
						{
						case MessageContentType.PlainTextMessage:
							if (!string.IsNullOrEmpty(TextSignature))
								Signature = Owner._SignatureSettings.LstTexts.Where(d => d.Type == SignatureFormat.TextSig &&
									d.Id == TextSignature).SingleOrDefault();
							else
								Signature = null;
							break;
						case MessageContentType.RichTextMessage:
							if (!string.IsNullOrEmpty(HtmlSignature))
								Signature = Owner._SignatureSettings.LstTexts.Where(d => d.Type == SignatureFormat.HtmlSig &&
									d.Id == HtmlSignature).SingleOrDefault();
							else
								Signature = null;
							break;
						default:
							Signature = null;
							break;
						}
					}
					else
						Signature = null;
				}
			}
		}

		public MessageTypeOption[] MessageTypes
		{
			get
			{
				if (_MessageTypes == null)
				{
					// Five content types; only the plain and rich ones carry a signature in the
					// setter above.
					_MessageTypes = new MessageTypeOption[] {
						new MessageTypeOption(Res.__9968687, MessageContentType.PlainTextMessage),
						new MessageTypeOption(Res._1533227210, MessageContentType.RichTextMessage),
						new MessageTypeOption(Res.__164270602, MessageContentType.ImageLibrary),
						new MessageTypeOption(Res._1107004426, MessageContentType.AudioMessage),
						new MessageTypeOption(Res._1480278608, MessageContentType.VideoMessage)
					};
				}
				return _MessageTypes;
			}
		}
		private MessageTypeOption _MsgType = null;
		private MessageTypeOption[] _MessageTypes = null;

		#endregion

		#region Additional items

		public string PlainTextBody
		{
			get { return _Body; }
			set
			{
				if (_Body != value)
				{
					_Body = value;
					RaisePropertyChanged("PlainTextBody");
				}
			}
		}
		private string _Body = "";


		/// <summary>
		/// Computed on each read and never notified, so bindings do not refresh it when
		/// PlainTextBody or Signature changes.
		/// </summary>
		public string CombinedPlainText
		{
			get
			{
				// Without a signature this is the body alone; otherwise the result is the body, a
				// blank line, a dashed separator line, then the signature text, all joined with
				// CRLF.
				if (Signature == null)
					return PlainTextBody;
				else
					return PlainTextBody + "\r\n\r\n-----------------------------------\r\n" + Signature.Text;
			}
		}


		public string HtmlBody
		{
			get { return _TextBody; }
			set
			{
				if (_TextBody != value)
				{
					_TextBody = value;
					RaisePropertyChanged("HtmlBody");
				}
			}
		}
		private string _TextBody = "";


		public string XamlBody
		{
			get { return _XamlBody; }
			set
			{
				if (_XamlBody != value)
				{
					_XamlBody = value;
					RaisePropertyChanged("XamlBody");
				}
			}
		}
		private string _XamlBody = "";


		/// <summary>
		/// Kept in step with Attachments by the collection handler; a value set directly is
		/// overwritten on the next collection change.
		/// </summary>
		public int AttachmentCount
		{
			get { return _BodyLength; }
			set
			{
				if (_BodyLength != value)
				{
					_BodyLength = value;
					RaisePropertyChanged("AttachmentCount");
				}
			}
		}
		private int _BodyLength = 0;


		public bool IsEditable
		{
			get { return _IsDeferChecked; }
			set
			{
				if (_IsDeferChecked != value)
				{
					_IsDeferChecked = value;
					RaisePropertyChanged("IsEditable");
				}
			}
		}
		/// <summary>
		/// Starts as true, and Reset sets it back to true.
		/// </summary>
		private bool _IsDeferChecked = true;


		public bool IsBusy
		{
			get { return _IsPriorityPopup; }
			set
			{
				if (_IsPriorityPopup != value)
				{
					_IsPriorityPopup = value;
					RaisePropertyChanged("IsBusy");
				}
			}
		}
		private bool _IsPriorityPopup = false;


		/// <summary>
		/// Stored as the design_block attribute, written as "true" or "false".
		/// </summary>
		public bool IsDesignBlock
		{
			get { return _IsDesigningBlock; }
			set
			{
				if (_IsDesigningBlock != value)
				{
					_IsDesigningBlock = value;
					RaisePropertyChanged("IsDesignBlock");
				}
			}
		}
		private bool _IsDesigningBlock = false;
		#endregion

		#region Attachment content

		/// <summary>
		/// SendStatus and Progress are not written to XML; Reset returns them to Stopped and 0.
		/// </summary>
		public JobState SendStatus
		{
			get { return _SendingState; }
			set
			{
				if (_SendingState != value)
				{
					_SendingState = value;
					RaisePropertyChanged("SendStatus");
				}
			}
		}
		private JobState _SendingState = JobState.Stopped;


		public double Progress
		{
			get { return _SendingPercent; }
			set
			{
				if (_SendingPercent != value)
				{
					_SendingPercent = value;
					RaisePropertyChanged("Progress");
				}
			}
		}
		private double _SendingPercent = 0;


		public ObservableCollection<Attachment> Attachments
		{
			get
			{
				// The collection is created lazily and the handler is attached once, here.
				// AttachFile and RemoveAttachment use the backing field directly, so this getter
				// has to have run before those commands execute.
				if (_AttachedFiles == null)
				{
					_AttachedFiles = new ObservableCollection<Attachment>();
					_AttachedFiles.CollectionChanged += _AttachedFiles_CollectionChanged;
				}
				return _AttachedFiles;
			}
		}
		private ObservableCollection<Attachment> _AttachedFiles = null;
		/// <summary>
		/// Runs on every kind of change; only added items get their Parent set, and items that are
		/// removed keep theirs.
		/// </summary>
		private void _AttachedFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// For a Clear, as done by Reset, NewItems is null, so this block is skipped while the
			// count still drops to 0.
			if (e.NewItems != null && e.NewItems.Count > 0)
			{
				foreach (Attachment data in e.NewItems)
				{
					if (data != null)
						data.Parent = this;
				}
			}

			AttachmentCount = _AttachedFiles.Count;
		}
		#endregion

		#region Css and signatures

		public CssGroup CssGroup
		{
			get
			{
				return _UsingCssLink;
			}
			set
			{
				if (_UsingCssLink != value)
				{
					_UsingCssLink = value;
					RaisePropertyChanged("CssGroup");
				}
			}
		}
		private CssGroup _UsingCssLink = null;


		/// <summary>
		/// Besides selecting the signature, the setter remembers its Id in the slot for its format
		/// so SelectedMessageType can restore it later. A signature whose Type is neither TextSig
		/// nor HtmlSig leaves both ids unchanged, while null clears both.
		/// </summary>
		public Signature Signature
		{
			get
			{
				return _UsingSig;
			}
			set
			{
				if (_UsingSig != value)
				{
					_UsingSig = value;
					RaisePropertyChanged("Signature");

					if (value != null)
					{
						switch (value.Type)
						{
						case SignatureFormat.TextSig:
							TextSignature = value.Id;
							break;
						case SignatureFormat.HtmlSig:
							HtmlSignature = value.Id;
							break;
						}
					}
					else
					{
						TextSignature = null;
						HtmlSignature = null;
					}
				}
			}
		}
		private Signature _UsingSig = null;

		/// <summary>
		/// Plain auto-properties without notification; they are written by the Signature setter and
		/// read by the SelectedMessageType setter, and they are not stored in XML.
		/// </summary>
		public string HtmlSignature { get; set; }
		public string TextSignature { get; set; }

		public IEnumerable<Signature> TextSignatures
		{
			get
			{
				// Builds a new array from the owner's shared list on every read and points each
				// entry's Parent at this view model; AddSignature and RemoveSignature raise the
				// notification so bindings read it again.
				Signature[] sigs = Owner._SignatureSettings.LstTexts.Where(d => d.Type == SignatureFormat.TextSig).ToArray();
				foreach (Signature sig in sigs) sig.Parent = this;
				return sigs;
			}
		}

		public IEnumerable<Signature> HtmlSignatures
		{
			get
			{
				Signature[] sigs = Owner._SignatureSettings.LstTexts.Where(d => d.Type == SignatureFormat.HtmlSig).ToArray();
				foreach (Signature sig in sigs) sig.Parent = this;
				return sigs;
			}
		}

		public IEnumerable<CssGroup> CssGroups
		{
			get
			{
				// Copies the shared CSS groups into a fresh array and sets each Parent, in the
				// same way as the signature lists.
				CssGroup[] csses = Owner._SignatureSettings.CssGroups.Select(d => d).ToArray();
				foreach (CssGroup css in csses) css.Parent = this;
				return csses;
			}
		}

		#endregion

		/// <summary>
		/// The type, subject and priority attributes and the body element must all be present,
		/// because their values are read without a null check; every other attribute and child is
		/// optional. Attachments are appended to whatever the collection already holds. The message
		/// type is set before the stored signature is read, so a signature found in the node
		/// replaces the one restored by the type setter.
		/// </summary>
		public void ReadFromXml(XmlNode model)
		{
			XmlNode body;
			XmlNodeList attachments;
			XmlNode css_link;
			XmlNode signatureXml;
			XmlAttribute att;

			att = model.Attributes["type"];
			// An unparseable type leaves the current selection alone; a parsed type that has no
			// matching entry sets the selection to null.
			if (!string.IsNullOrEmpty(att.Value))
			{
				MessageContentType mtype;
				if (Enum.TryParse<MessageContentType>(att.Value, out mtype))
					SelectedMessageType = MessageTypes.Where(d => d.Type == mtype).SingleOrDefault();
			}

			Subject = model.Attributes["subject"].Value;

			att = model.Attributes["priority"];
			if (!string.IsNullOrEmpty(att.Value))
			{
				ImportanceLevel msgPriority;
				if (Enum.TryParse<ImportanceLevel>(att.Value, out msgPriority))
					SelectedPriority = Priorities.Where(d => d.Type == msgPriority).SingleOrDefault();
			}

			att = model.Attributes["design_block"];
			// Any value other than exactly "true" reads as false.
			if (att != null)
				IsDesignBlock = att.Value == "true";

			att = model.Attributes["include_replied"];
			if (att != null)
			{
				OldContentMode authorModel;
				if (Enum.TryParse<OldContentMode>(att.Value, out authorModel))
					SelectedReplied = RepliedOptions.Where(d => d.Type == authorModel).
										SingleOrDefault();
			}

			// The attribute name must match the one used in WriteToXml.
			att = model.Attributes["fwd_envelop_type"];
			if (att != null)
			{
				MessageEmbedMode envelopeType;
				if (Enum.TryParse<MessageEmbedMode>(att.Value, out envelopeType))
					SelectedForward = ForwardOptions.Where(d => d.Type == envelopeType).SingleOrDefault();
			}

			att = model.Attributes["submessage_download"];
			// SelectedForward is never null from its getter. The flag is set on the shared entry
			// of ForwardOptions itself, so it travels with that option.
			if (att != null && SelectedForward != null)
			{
				SelectedForward.DownloadSubMessages = att.Value == "true";
			}

			att = model.Attributes["markup_language"];
			if (att != null)
			{
				int lcid;
				// The LCID is matched against the owner's markup languages; an LCID with no match
				// sets the owner's culture to null.
				if (!string.IsNullOrEmpty(att.Value) && int.TryParse(att.Value, out lcid))
					Owner._SourceCulture = Owner.LstMarkupLanguages.Where(d => d.LCID == lcid).
						SingleOrDefault();
			}

			body = model.SelectSingleNode("body");
			// Each text element needs a type attribute. Only its first CDATA child is read;
			// unknown types are ignored, and a text element without CDATA leaves its property
			// unchanged.
			XmlNodeList texts = body.SelectNodes("text");
			string att_value;
			foreach (XmlNode text in texts)
			{
				att_value = text.Attributes["type"].Value;
				switch (att_value)
				{
				case "plain":
					foreach (XmlNode child in text.ChildNodes)
					{
						if (child.NodeType == XmlNodeType.CDATA)
						{
							PlainTextBody = ((XmlCDataSection)child).Value;
							break;
						}
					}
					break;
				case "html":
					foreach (XmlNode child in text.ChildNodes)
					{
						if (child.NodeType == XmlNodeType.CDATA)
						{
							HtmlBody = ((XmlCDataSection)child).Value;
							break;
						}
					}
					break;
				case "xaml":
					foreach (XmlNode child in text.ChildNodes)
					{
						if (child.NodeType == XmlNodeType.CDATA)
						{
							XamlBody = ((XmlCDataSection)child).Value;
							break;
						}
					}
					break;
				}
			}

			// Attachments are read from a child of the message node, while css_group and signature
			// are looked up under body.
			attachments = model.SelectNodes("attachments/data");
			foreach (XmlNode attach in attachments)
			{
				Attachment data = new Attachment();
				data.ReadFromXml(attach);
				Attachments.Add(data);
			}

			css_link = body.SelectSingleNode("css_group");

			if (css_link != null)
			{
				CssGroup xlink = new CssGroup();
				xlink.ReadFromXml(css_link);
				// A shared group with the same Name is preferred, so edits affect the shared
				// settings; otherwise the loaded copy is used without being added to them.
				CssGroup link = Owner._SignatureSettings.CssGroups.Where(d => d.Name == xlink.Name).SingleOrDefault();
				if (link != null) CssGroup = link;
				else CssGroup = xlink;
			}

			signatureXml = body.SelectSingleNode("signature");
			if (signatureXml != null)
			{
				Signature xsig = new Signature();
				xsig.ReadFromXml(signatureXml);
				// Matched by format and DisplayedName rather than Id. Assigning Signature also
				// updates the remembered id for its format.
				var sig = Owner._SignatureSettings.LstTexts.Where(d => d.Type == xsig.Type && d.DisplayedName == xsig.DisplayedName).SingleOrDefault();
				if (sig != null) Signature = sig;
				else Signature = xsig;
			}
		}

		/// <summary>
		/// Brings the node in line with the current state, creating missing attributes and
		/// elements, and returns true when anything was added, removed or altered. It needs Owner
		/// set and a node that belongs to a document.
		/// </summary>
		public bool WriteToXml(XmlNode model)
		{
			bool changed = false;

			XmlAttribute att;
			string att_value;

			att = model.Attributes["type"];
			if (att == null)
			{
				att = model.OwnerDocument.CreateAttribute("type");
				att.Value = SelectedMessageType == null ? "" : SelectedMessageType.Type.ToString();
				model.Attributes.Append(att);
				changed = true;
			}
			else
			{
				att_value = SelectedMessageType == null ? "" : SelectedMessageType.Type.ToString();
				// As the first comparison, it assigns changed directly; every later check combines
				// with the earlier result.
				changed = att_value != att.Value;
				if (changed)
					att.Value = att_value;
			}

			att = model.Attributes["subject"];
			if (att == null)
			{
				att = model.OwnerDocument.CreateAttribute("subject");
				att.Value = Subject;
				model.Attributes.Append(att);
				changed = true;
			}
			else
			{
				changed = changed || att.Value != Subject;
				att.Value = Subject;
			}

			att = model.Attributes["priority"];
			if (att == null)
			{
				att = model.OwnerDocument.CreateAttribute("priority");
				att.Value = SelectedPriority == null ? "" : SelectedPriority.Type.ToString();
				model.Attributes.Append(att);
				changed = true;
			}
			else
			{
				att_value = SelectedPriority == null ? "" : SelectedPriority.Type.ToString();
				changed = changed || att_value != att.Value;
				if (changed)
					att.Value = att_value;
			}

			att = model.Attributes["design_block"];
			if (att == null)
			{
				att = model.OwnerDocument.CreateAttribute("design_block");
				// Booleans are stored as the literal strings "true" and "false".
				att.Value = IsDesignBlock ? "true" : "false";
				model.Attributes.Append(att);
				changed = true;
			}
			else
			{
				// Only the exact string "true" counts as set. Example: with a stored "True" and
				// IsDesignBlock false, no change is reported, yet the value is rewritten as
				// "false".
				changed = changed ||
					("true" == att.Value && !IsDesignBlock
						|| "true" != att.Value && IsDesignBlock);
				att.Value = IsDesignBlock ? "true" : "false";
			}

			att = model.Attributes["include_replied"];
			if (att == null)
			{
				att = model.OwnerDocument.CreateAttribute("include_replied");
				// No null check is needed because the SelectedReplied and SelectedForward getters
				// always return an option.
				att.Value = SelectedReplied.Type.ToString();
				model.Attributes.Append(att);
				changed = true;
			}
			else
			{
				changed = changed || att.Value != SelectedReplied.Type.ToString();
				att.Value = SelectedReplied.Type.ToString();
			}

			att = model.Attributes["fwd_envelop_type"];
			if (att == null)
			{
				att = model.OwnerDocument.CreateAttribute("fwd_envelop_type");
				att.Value = SelectedForward.Type.ToString();
				model.Attributes.Append(att);
				changed = true;
			}
			else
			{
				changed = changed || att.Value != SelectedForward.Type.ToString();
				att.Value = SelectedForward.Type.ToString();
			}

			att = model.Attributes["submessage_download"];
			if (att == null)
			{
				att = model.OwnerDocument.CreateAttribute("submessage_download");
				att.Value = SelectedForward.DownloadSubMessages ? "true" : "false";
				model.Attributes.Append(att);
				changed = true;
			}
			else
			{
				changed = changed ||
					(SelectedForward.DownloadSubMessages && "true" != att.Value
						|| !SelectedForward.DownloadSubMessages && "true" == att.Value);
				att.Value = SelectedForward.DownloadSubMessages ? "true" : "false";
			}

			att = model.Attributes["markup_language"];
			if (att == null)
			{
				att = model.OwnerDocument.CreateAttribute("markup_language");
				// Without a culture an empty string is stored, and ReadFromXml skips an empty
				// value.
				att.Value = Owner._SourceCulture == null ? "" :
					Owner._SourceCulture.LCID.ToString();
				model.Attributes.Append(att);
				changed = true;
			}
			else
			{
				att_value = Owner._SourceCulture == null ? "" :
					Owner._SourceCulture.LCID.ToString();
				changed = changed || att_value != att.Value;
				att.Value = att_value;
			}


			XmlNode body = model.SelectSingleNode("body");
			if (body == null)
			{
				body = model.OwnerDocument.CreateElement("body");
				model.AppendChild(body);
				changed = true;
			}

			XmlNode text, data;
			XmlCDataSection cdata;
			XmlNode css_link, signatureXml;

			// Each body kind has three cases: an empty text removes its stored element, a missing
			// element is created with a type attribute and a CDATA child, and an existing element
			// has each differing CDATA child overwritten.
			if (!string.IsNullOrEmpty(PlainTextBody))
			{
				text = body.SelectSingleNode("text[@type='plain']");
				if (text == null)
				{
					text = model.OwnerDocument.CreateElement("text");
					body.AppendChild(text);

					att = model.OwnerDocument.CreateAttribute("type");
					att.Value = "plain";
					text.Attributes.Append(att);

					cdata = model.OwnerDocument.CreateCDataSection(PlainTextBody);
					text.AppendChild(cdata);

					changed = true;
				}
				else
				{
					foreach (XmlNode node in text.ChildNodes)
					{
						if (node.NodeType == XmlNodeType.CDATA)
						{
							if (PlainTextBody != ((XmlCDataSection)node).Value)
							{
								((XmlCDataSection)node).Value = PlainTextBody;
								changed = true;
							}
						}
					}
				}
			}
			else if (RemoveStored(body, "text[@type='plain']"))
				changed = true;

			if (!string.IsNullOrEmpty(HtmlBody))
			{
				text = body.SelectSingleNode("text[@type='html']");
				if (text == null)
				{
					text = model.OwnerDocument.CreateElement("text");
					body.AppendChild(text);

					att = model.OwnerDocument.CreateAttribute("type");
					att.Value = "html";
					text.Attributes.Append(att);

					cdata = model.OwnerDocument.CreateCDataSection(HtmlBody);
					text.AppendChild(cdata);

					changed = true;
				}
				else
				{
					foreach (XmlNode node in text.ChildNodes)
					{
						if (node.NodeType == XmlNodeType.CDATA)
						{
							if (HtmlBody != ((XmlCDataSection)node).Value)
							{
								((XmlCDataSection)node).Value = HtmlBody;
								changed = true;
							}
						}
					}
				}
			}
			else if (RemoveStored(body, "text[@type='html']"))
				changed = true;

			if (!string.IsNullOrEmpty(XamlBody))
			{
				text = body.SelectSingleNode("text[@type='xaml']");
				if (text == null)
				{
					text = model.OwnerDocument.CreateElement("text");
					body.AppendChild(text);

					att = model.OwnerDocument.CreateAttribute("type");
					att.Value = "xaml";
					text.Attributes.Append(att);

					cdata = model.OwnerDocument.CreateCDataSection(XamlBody);
					text.AppendChild(cdata);

					changed = true;
				}
				else
				{
					foreach (XmlNode node in text.ChildNodes)
					{
						if (node.NodeType == XmlNodeType.CDATA)
						{
							if (XamlBody != ((XmlCDataSection)node).Value)
							{
								((XmlCDataSection)node).Value = XamlBody;
								changed = true;
							}
						}
					}
				}
			}
			else if (RemoveStored(body, "text[@type='xaml']"))
				changed = true;

			// On the first write every attachment is emitted. After that, stored data elements are
			// matched to attachments by their file_path attribute against FilePath, with null
			// treated as "". Matches are updated, new attachments appended and unmatched elements
			// deleted. Example: stored a and b with attachments b and c gives b updated, c
			// appended and a removed.
			XmlNode attachments = model.SelectSingleNode("attachments");
			if (attachments == null)
			{
				attachments = model.OwnerDocument.CreateElement("attachments");
				model.AppendChild(attachments);

				foreach (Attachment att_item in Attachments)
				{
					data = model.OwnerDocument.CreateElement("data");
					att_item.WriteToXml(data);
					attachments.AppendChild(data);
				}
				changed = true;
			}
			else
			{
				// All existing data elements are collected first. Each one that gets matched is
				// taken off the list, and whatever remains is removed after the loop, so the node
				// list is not changed while it is being read.
				List<XmlNode> att_remove = new List<XmlNode>();
				foreach (XmlNode node in attachments.SelectNodes("data"))
				{
					data = node as XmlNode;
					att_remove.Add(data);
				}

				foreach (Attachment atch in Attachments)
				{
					string filePath = atch.FilePath ?? "";
					data = attachments.SelectNodes("data").Cast<XmlNode>().FirstOrDefault(
						n => n.Attributes["file_path"] != null && n.Attributes["file_path"].Value == filePath);
					if (data == null)
					{
						data = model.OwnerDocument.CreateElement("data");
						attachments.AppendChild(data);
						atch.WriteToXml(data);

						changed = true;
					}
					else
					{
						// The attachment is always written; its result only decides the flag while
						// nothing has changed yet.
						if (!changed)
							changed = atch.WriteToXml(data);
						else
							atch.WriteToXml(data);
						att_remove.Remove(data);
					}
				}

				foreach (XmlNode node in att_remove)
				{
					data = node as XmlNode;
					attachments.RemoveChild(data);
				}
			}

			// When CssGroup is null, any stored css_group element is left as it is.
			if (CssGroup != null)
			{
				css_link = body.SelectSingleNode("css_group");
				if (css_link == null)
				{
					css_link = model.OwnerDocument.CreateElement("css_group");
					body.AppendChild(css_link);
				}
				if (!changed)
					changed = CssGroup.WriteToXml(css_link);
				else
					CssGroup.WriteToXml(css_link);
			}


			if (Signature != null)
			{
				signatureXml = body.SelectSingleNode("signature");
				if (signatureXml == null)
				{
					signatureXml = model.OwnerDocument.CreateElement("signature");
					body.AppendChild(signatureXml);
				}
				// The same pattern applies here: the signature is always written, and its result
				// only counts when changed is still false.
				if (!changed)
					changed = Signature.WriteToXml(signatureXml);
				else
					Signature.WriteToXml(signatureXml);
			}
			else if (RemoveStored(body, "signature"))
				changed = true;

			return changed;
		}

		// A part that is no longer set drops the node stored for it; true when one was removed.
		static bool RemoveStored(XmlNode body, string path)
		{
			// Only the first node that matches the path is removed.
			XmlNode old = body.SelectSingleNode(path);
			if (old == null) return false;
			body.RemoveChild(old);
			return true;
		}

		public bool HasContent
		{
			get
			{
				// Whitespace-only text does not count, and neither do the message type, the
				// replied and forward choices or the CSS group.
				return Attachments.Count > 0 ||
						!string.IsNullOrWhiteSpace(Subject) ||
						Signature != null ||
						SelectedPriority != null ||
						!string.IsNullOrWhiteSpace(PlainTextBody) ||
						!string.IsNullOrWhiteSpace(HtmlBody) ||
						!string.IsNullOrWhiteSpace(XamlBody);
			}
		}

		// Reset to write new message
		public void Reset(bool keepSignature = false)
		{
			// Clears the content and send state and resets the owner's editors, so Owner must be
			// set. The message type, signature, CSS group, Mode and IsDesignBlock keep their
			// values.
			Operation = ComposeAction.NewMessage;
			Subject = "";
			PlainTextBody = "";
			HtmlBody = "";
			XamlBody = "";
			SelectedPriority = null;
			Attachments.Clear();
			SendStatus = JobState.Stopped;
			Progress = 0;
			IsEditable = true;
			Owner.HtmlEditor.Reset();
			Owner.PlainEditor.Reset();
			Owner.SpellCheckEditor.Reset();
			Owner.XamlEditor.Reset();
			Owner.PreviewEditor.Reset();
			// keepSignature only guards clearing these two fields on the owner's author; the
			// selected Signature is not touched either way.
			if (Owner._Author != null && !keepSignature)
			{
				Owner._Author.AvoidEmail = "";
				Owner._Author.AvoidIdentificationKey = "";
			}
		}

		#region Attaching file

		public ICommand AddFilesCommand
		{
			get { return _AttachFileCommand ?? (_AttachFileCommand = new RelayCommand(AttachFile)); }
		}
		private ICommand _AttachFileCommand = null;

		private void AttachFile()
		{
			// The dialog opens in the current working directory and allows several existing files.
			// Each chosen file becomes an Attachment added to the collection, whose handler sets
			// its Parent and the count. Cancelling adds nothing.
			OpenFileDialog openDialog = new OpenFileDialog();
			
			openDialog.InitialDirectory = Directory.GetCurrentDirectory();
			openDialog.CheckFileExists = true;
			openDialog.Multiselect = true;
			
			if (openDialog.ShowDialog().GetValueOrDefault())
			{
				Attachment one;
				foreach (string file in openDialog.FileNames)
				{
					one = Attachment.FromLocal(file);
					_AttachedFiles.Add(one);
				}
			}
		}



		public ICommand RemoveAttachmentCommand
		{
			get
			{
				return _RemoveAttachmentCommand ??
					(_RemoveAttachmentCommand = new RelayCommand<Attachment>(RemoveAttachment));
			}
		}
		private ICommand _RemoveAttachmentCommand = null;

		private void RemoveAttachment(Attachment data)
		{
			// A null argument is ignored.
			if (data != null)
				_AttachedFiles.Remove(data);
		}
		#endregion

		#region Working with Signature

		public ICommand AddSignatureCommand
		{
			get
			{
				return _AddSignatureCommand ??
					(_AddSignatureCommand = new RelayCommand<SignatureFormat>(AddSignature));
			}
		}
		private ICommand _AddSignatureCommand = null;

		/// <summary>
		/// Adds a new signature of the requested format to the shared list under a default name,
		/// refreshes the matching list binding, then selects it. Selecting it also records its Id
		/// as the remembered one for that format.
		/// </summary>
		private void AddSignature(SignatureFormat SgType)
		{
			Signature sig = new Signature() { DisplayedName = Res.__1552657508 };
			sig.Type = SgType;
			Owner._SignatureSettings.LstTexts.Add(sig);
			switch (SgType)
			{
			case SignatureFormat.TextSig:
				RaisePropertyChanged("TextSignatures");
				break;
			case SignatureFormat.HtmlSig:
				RaisePropertyChanged("HtmlSignatures");
				break;
			}
			Signature = sig;
		}

		public ICommand RemoveSignatureCommand
		{
			get
			{
				return _RemoveSignatureCommand ??
					(_RemoveSignatureCommand = new RelayCommand<Signature>(RemoveSignature));
			}
		}
		private ICommand _RemoveSignatureCommand = null;
		/// <summary>
		/// sig must not be null, because its Type is read after removal. The current selection is
		/// cleared only when it is the removed signature, which also clears both remembered ids.
		/// </summary>
		private void RemoveSignature(Signature sig)
		{
			Owner._SignatureSettings.LstTexts.Remove(sig);

			switch (sig.Type)
			{
			case SignatureFormat.TextSig:
				RaisePropertyChanged("TextSignatures");
				break;
			case SignatureFormat.HtmlSig:
				RaisePropertyChanged("HtmlSignatures");
				break;
			}

			if (Signature == sig)
				Signature = null;
		}

		#endregion

		#region Working with CSS

		public ICommand AddCssGroupCommand
		{
			get
			{
				return _AddCssCommand ??
					(_AddCssCommand = new RelayCommand(AddCss));
			}
		}
		private ICommand _AddCssCommand = null;

		private void AddCss()
		{
			// The new group is added to the shared list under a default name but is not selected.
			var css = new CssGroup() { Name = Res.__1303463507 };
			Owner._SignatureSettings.CssGroups.Add(css);

			RaisePropertyChanged("CssGroups");
		}



		public ICommand RemoveCssGroupCommand
		{
			get
			{
				return _RemoveCssCommand ?? (_RemoveCssCommand = new RelayCommand<CssGroup>(RemoveCss));
			}
		}
		private ICommand _RemoveCssCommand = null;
		/// <summary>
		/// The selection is cleared only when it is the removed group; the CssGroups binding is
		/// refreshed either way.
		/// </summary>
		private void RemoveCss(CssGroup css)
		{
			Owner._SignatureSettings.CssGroups.Remove(css);
			RaisePropertyChanged("CssGroups");
			if (CssGroup == css)
				CssGroup = null;
		}

		#endregion
	}
}
