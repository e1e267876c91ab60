/*
 * Backs a message composer. It holds the subject, priority, three body forms (plain, HTML, XAML),
 * attachments, a selected signature and style group, and the reply and forward options, and raises
 * property-change notices so bindings can follow them. Option lists are built lazily once and then
 * reused, so a selected value is the same instance its list holds, and setters compare by
 * reference. Load reads a draft from an XML element's attributes and from its body and attachments
 * children; SaveTo writes the same shape back, editing existing nodes in place and reporting
 * whether anything differed. Signatures and style groups live in the account's mailbox: the view
 * model selects from them, and the commands add or remove entries there. Reset clears the draft
 * and the account's recipient lists for a new message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml;
using Galrilix.Network.Emails.Properties;
using Microsoft.Win32;
using NS.MVVM;

namespace Galrilix.Network.Emails.ViewModels
{
	/// <summary>
	/// The signature and style-group lists, MessageType's signature lookup, Load, SaveTo and Reset
	/// all dereference Account, so it must be set before they run.
	/// </summary>
	public class MessageEditorViewModel : ObservableViewModel
	{
		/// <summary>
		/// The account is held through a WeakReference, so the view model does not keep it alive.
		/// The getter yields null once the account has been collected or if it was never set, and
		/// assigning null drops the reference.
		/// </summary>
		public MailAccount Account { get { return (account == null) ? null : account.Target as MailAccount; } set { account = (value == null) ? null : new WeakReference(value); } }
    public MessageEditMode Mode { get { return mode; } set { mode = value; } }
    /// <summary>Set by the writer page: a reply starts without the original's attachments.</summary>
    public bool IncludeAttachments { get; set; } = true;
		public EditState EditState { get { return editState; } set { if(editState != value) { editState = value; RaisePropertyChanged("EditState"); } } }
		public string Subject { get { return subject; } set { if(subject != value) { subject = value; RaisePropertyChanged("Subject"); } } }

		public ContentKindOption Priority
		{
			get { return priority; }
			set
			{
				if(priority != value)
				{
					priority = value;
					RaisePropertyChanged("Priority");
				}
			}
		}

		/// <summary>
		/// Null means no priority is chosen; SaveTo then writes an empty priority attribute, and
		/// HasContent does not count it.
		/// </summary>
		private ContentKindOption priority = null;
		private ContentKindOption[] _Priorities = null;

		public ContentKindOption[] PriorityOptions
		{
			get
			{
        if(_Priorities == null)
        {
          // The array is built on first read and kept. Load's lookup and a bound selector
          // therefore see the same option instances that the Priority setter compares against.
          _Priorities = new ContentKindOption[]
          {
            new ContentKindOption(Properties.Resources.label_emailPriority_Highest, OptionKind.Highest),
            new ContentKindOption(Properties.Resources.label_emailPriority_High, OptionKind.High),
            new ContentKindOption(Properties.Resources.label_emailPriority_Normal, OptionKind.Normal),
            new ContentKindOption(Properties.Resources.label_emailPriority_Low, OptionKind.Low),
            new ContentKindOption(Properties.Resources.label_emailPriority_Lowest, OptionKind.Lowest)
          };
        }
				return _Priorities;
			}
		} // ContentKindOption[] 

    private MessageToolbarEntry forwardEnvelope = null;
    private MessageToolbarEntry[] _ForwardEnvelopeTypes = null;

    public MessageToolbarEntry ForwardEnvelope
    {
      get
      {
        // With nothing chosen, the second option (EmbedMessage) becomes the selection, and
        // assigning null falls back to it on the next read. SaveTo relies on this to always have a
        // kind to write.
        if(forwardEnvelope == null) forwardEnvelope = ForwardEnvelopeOptions[1];
        return forwardEnvelope;
      }
      set
      {
        if(forwardEnvelope != value)
        {
          forwardEnvelope = value;
          RaisePropertyChanged("ForwardEnvelope");
        }
      }
    } // MessageToolbarEntry

    public MessageToolbarEntry[] ForwardEnvelopeOptions
    {
      get
      {
        if(_ForwardEnvelopeTypes == null)
        {
          _ForwardEnvelopeTypes = new MessageToolbarEntry[]
          {
            new MessageToolbarEntry(ForwardType.SubMessage, Properties.Resources.label_fwdEnvelopeType_SubMessage, Properties.Resources.ToolTip_fwdEnvelopeType_SubMessage),
            new MessageToolbarEntry(ForwardType.EmbedMessage, Properties.Resources.label_fwdEnvelopeType_EmbedMessage, Properties.Resources.ToolTip_fwdEnvelopeType_EmbedMessage)
          };
        }
        return _ForwardEnvelopeTypes;
      }
    } // MessageToolbarEntry[]

		private ToolbarItem replyContent = null;
		private ToolbarItem[] _ReplyContents = null;

		public ToolbarItem IncludeReplied
		{
			get
			{
        // Defaults to the TextInfoInOld option on first read or after null is assigned, so SaveTo
        // can always read a kind from it.
        if(replyContent == null) replyContent = IncludeRepliedOptions.SingleOrDefault(d=>d.Kind == ReplyType.TextInfoInOld);
        return replyContent;
			}
			set
			{
				if(replyContent != value)
				{
					replyContent = value;
					RaisePropertyChanged("IncludeReplied");
				}
			}
		}

    public ToolbarItem[] IncludeRepliedOptions
    {
      get
      {
        if(_ReplyContents == null)
        {
          _ReplyContents = new ToolbarItem[]
            {
              new ToolbarItem(ReplyType.NothingInOld, Properties.Resources.label_includeReplyContent_NothingInOld, Properties.Resources.ToolTip_includeReplyContent_NothingInOld),
              new ToolbarItem(ReplyType.TextInfoInOld, Properties.Resources.label_includeReplyContent_TextInfoInOld, Properties.Resources.ToolTip_includeReplyContent_TextInfoInOld),
              new ToolbarItem(ReplyType.AnythingInOld, Properties.Resources.label_includeReplyContent_AnythingInOld, Properties.Resources.ToolTip_includeReplyContent_AnythingInOld)
            };
        }
        return _ReplyContents;
      }
    } // ToolbarItem[] IncludeRepliedOptions

    public SegmentKindOption MessageType
    {
      get
      {
        return messageType;
      }
      set
      {
        // Changing the type re-selects the signature remembered for that format. Plain text looks
        // up the text signature whose id is TextSignatureText, rich text looks up the HTML one by
        // HtmlSignatureText, and every other type drops the signature.
        if(messageType != value)
        {
          messageType = value;
          RaisePropertyChanged("MessageType");
          if(value != null) switch(value.Kind)
            {
              case EditorKind.PlainTextMessage:
                // SingleOrDefault gives null when the remembered id is no longer in the mailbox,
                // and throws when two text signatures share that id.
                if(!string.IsNullOrEmpty(TextSignatureText)) Signature = Account.Mailbox.Signatures.Where(d => d.Kind == SignatureFormat.TextSig && d.Id == TextSignatureText).SingleOrDefault();
                else Signature = null;
                break;
              case EditorKind.RichTextMessage:
                if(!string.IsNullOrEmpty(HtmlSignatureText)) Signature = Account.Mailbox.Signatures.Where(d => d.Kind == SignatureFormat.HtmlSig && d.Id == HtmlSignatureText).SingleOrDefault();
                else Signature = null;
                break;
              default:
                // Image, audio and video messages carry no signature. If a signature was set,
                // assigning null also clears both remembered ids through the Signature setter, so
                // a later switch back to text or rich text selects none.
                Signature = null;
                break;
            }
          else Signature = null;
        }
      }

    } // SegmentKindOption MessageType

    private SegmentKindOption[] messageTypeOptions = null;
    
    public SegmentKindOption[] MessageTypeOptions
    {
      get
      {
        if(messageTypeOptions == null)
        {
          messageTypeOptions = new SegmentKindOption[]
          {
            new SegmentKindOption(Properties.Resources.label_signatureType_PlainTextMessage, EditorKind.PlainTextMessage),
            new SegmentKindOption(Properties.Resources.label_signatureType_RichTextMessage, EditorKind.RichTextMessage),
            new SegmentKindOption(Properties.Resources.label_signatureType_ImageLibrary, EditorKind.ImageLibrary),
            new SegmentKindOption(Properties.Resources.label_signatureType_AudioMessage, EditorKind.AudioMessage),
            new SegmentKindOption(Properties.Resources.label_signatureType_VideoMessage, EditorKind.VideoMessage)
          };
        }
        return messageTypeOptions;
      }
    } // SegmentKindOption[] MessageTypeOptions

    public string PlainBody
		{
			get { return plainContent; }
			set
			{
				if(plainContent != value)
				{
					plainContent = value;
					RaisePropertyChanged("PlainBody");
				}
			}
		}

    public string FullBody
    {
      get
      {
        // Appends the signature under a dashed separator line. For example, body "Hi" and
        // signature text "Regards" give "Hi", a blank line, the dashes, then "Regards", each
        // separated by CRLF.
        if(Signature != null) return string.Format("{0}\r\n\r\n-----------------------------------\r\n{1}", PlainBody, Signature.Text);
        else return PlainBody;
      }
    }

    public string HtmlBody
		{
			get { return htmlContent; }
			set
			{
				if(htmlContent != value)
				{
					htmlContent = value;
					RaisePropertyChanged("HtmlBody");
				}
			}
		}

		public string XamlBody
		{
			get { return xamlContent; }
			set
			{
				if(xamlContent != value)
				{
					xamlContent = value;
					RaisePropertyChanged("XamlBody");
				}
			}
		}

    /// <summary>
    /// The collection's change handler keeps this in step with Attachments, giving bindings a count
    /// that raises change notices.
    /// </summary>
    public int AttachmentCount
    {
      get { return attachmentCount; }
      set
      {
        if(attachmentCount != value)
        {
          attachmentCount = value;
          RaisePropertyChanged("AttachmentCount");
        }
      }
    } // int AttachmentCount

    /// <summary>
    /// Persisted as the design_block attribute, with lowercase "true" or "false".
    /// </summary>
    public bool DesignBlock
    {
      get { return designBlock; }
      set
      {
        if(designBlock != value)
        {
          designBlock = value;
          RaisePropertyChanged("DesignBlock");
        }
      }
    } // bool DesignBlock

    public bool CanEdit
    {
      get { return canEdit; }
      set
      {
        if(canEdit != value)
        {
          canEdit = value;
          RaisePropertyChanged("CanEdit");
        }
      }
    } // bool CanEdit

    public bool IsBusy
    {
      get { return isBusy; }
      set
      {
        if(isBusy != value)
        {
          isBusy = value;
          RaisePropertyChanged("IsBusy");
        }
      }
    } // bool IsBusy

    public SendStatus SendState
    {
      get
      {
        return status;
      }
      set
      {
        if(status != value)
        {
          status = value;
          RaisePropertyChanged("SendState");
        }
      }
    }

    public double Progress
    {
      get { return progress; }
      set
      {
        if(progress != value)
        {
          progress = value;
          RaisePropertyChanged("Progress");
        }
      }
    }

    private ObservableCollection<EmailAttachment> attachments = null;

    public ObservableCollection<EmailAttachment> Attachments
    {
      get
      {
        if(attachments == null)
        {
          attachments = new ObservableCollection<EmailAttachment>();
          // The handler is attached once, when the collection is first created through this
          // getter.
          attachments.CollectionChanged += delegate(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
          {
            // NewItems is null for removals and for Clear, so only added items get their Owner
            // set. The count is refreshed after every kind of change; for example, Reset's Clear
            // brings it to 0.
            if((e.NewItems != null) && (e.NewItems.Count > 0))
            {
              foreach(EmailAttachment attachment in e.NewItems) if(attachment != null) attachment.Owner = this;
            }
            AttachmentCount = attachments.Count;
          };
        }
        return attachments;
      }
    } // ObservableCollection<EmailAttachment> Attachments

    private StyleSheetViewModel csslink = null;

    /// <summary>
    /// May hold an instance from the mailbox's stylesheet groups or, when Load found no group of
    /// that name, a standalone copy that is not in the mailbox.
    /// </summary>
    public StyleSheetViewModel CssGroup
    {
      get { return csslink; }
      set
      {
        if(csslink != value)
        {
          csslink = value;
          RaisePropertyChanged("CssGroup");
        }
      }
    } // StyleSheetViewModel CssGroup

    private SegmentKindOption messageType = null;
    private string htmlContent = "";

    /// <summary>
    /// Id of the last HTML signature chosen. It is kept across message type changes so the
    /// MessageType setter can restore it.
    /// </summary>
    public string HtmlSignatureText { get; set; }

    private string plainContent = "";
    public string TextSignatureText { get; set; }
    private TemplatePart signature = null;

    public TemplatePart Signature
    {
      get { return signature; }
      set
      {
        // Compared by reference, so assigning an equal but distinct part still counts as a change
        // and raises a notice.
        if(!object.ReferenceEquals(signature, value))
        {
          this.signature = value;
          RaisePropertyChanged("Signature");
          // Remembers the chosen signature's id under its format. Kinds other than text and HTML
          // leave both remembered ids as they were.
          if(value != null) switch(value.Kind)
            {
              case SignatureFormat.TextSig:
                TextSignatureText = value.Id;
                break;
              case SignatureFormat.HtmlSig:
                HtmlSignatureText = value.Id;
                break;
            }
          else
          {
            // Clearing the signature forgets both remembered ids, not just the one for the current
            // format.
            TextSignatureText = null;
            HtmlSignatureText = null;
          }
        }
      }
    } // TemplatePart Signature

    public IEnumerable<TemplatePart> TextSignatures
    {
      get
      {
        var val = from d in Account.Mailbox.Signatures
                  where d.Kind == SignatureFormat.TextSig
                  select d;
        // Materialised into a new array on each read, and each part's Owner is pointed at this
        // view model. Callers get a snapshot, which is why AddSignature and DelSignature raise
        // this property name so bindings read it again.
        TemplatePart[] ret = val.ToArray();
        foreach(TemplatePart e in ret) e.Owner = this;
        return ret;
      }
    } // IEnumerable<TemplatePart> TextSignatures

    public IEnumerable<TemplatePart> HtmlSignatures
    {
      get
      {
        var val = from d in Account.Mailbox.Signatures
                  where d.Kind == SignatureFormat.HtmlSig
                  select d;
                
        // Same as TextSignatures, filtered to HTML signatures.
        TemplatePart[] ret = val.ToArray();
        foreach(TemplatePart e in ret) e.Owner = this;
        return ret;
      }
    } // IEnumerable<TemplatePart> HtmlSignatures
    
    public IEnumerable<StyleSheetViewModel> CssGroups
    {
      get
      {
        var val = from d in Account.Mailbox.StylesheetGroups
                  select d;
        // Lists every mailbox style group and sets its Owner; AddCss and DeleteCss raise this
        // property so bindings re-read it.
        StyleSheetViewModel[] ret = val.ToArray();
        foreach(StyleSheetViewModel e in ret) e.Owner = this;
        return ret;
      }
    } // IEnumerable<StyleSheetViewModel> CssGroups

    /// <summary>
    /// Fills the editor from a stored message element. The type, subject and priority attributes
    /// and the body child are read without null checks, while design_block, include_replied,
    /// fwd_envelop_type, submessage_download and markup_language are optional. Enum text that fails
    /// to parse leaves the current selection unchanged.
    /// </summary>
    public void Load(XmlNode element)
    {
      XmlNode mailTypeNode = element.Attributes["type"];
      if(!string.IsNullOrEmpty(mailTypeNode.Value))
      {
        EditorKind bodyType;
        // Enum.TryParse accepts the member name as SaveTo writes it, and numeric text too; an
        // empty or unparseable value keeps the current MessageType.
        if(Enum.TryParse(mailTypeNode.Value, out bodyType))
        {
          // Setting MessageType here re-selects the remembered signature. When a signature child
          // is present, reading it at the end of Load replaces that choice.
          MessageType = (from d in MessageTypeOptions where d.Kind == bodyType select d).SingleOrDefault();
        }
      }
      Subject = element.Attributes["subject"].Value;
      mailTypeNode = element.Attributes["priority"];
      if(!string.IsNullOrEmpty(mailTypeNode.Value))
      {
        OptionKind pri;
        if(Enum.TryParse(mailTypeNode.Value, out pri))
          this.Priority = (from d in this.PriorityOptions where d.Kind == pri select d).SingleOrDefault();
      }

      mailTypeNode = element.Attributes["design_block"];
      // Only the exact text "true" turns the flag on; any other value, including "True", turns it
      // off.
      if(mailTypeNode != null) this.DesignBlock = mailTypeNode.Value == "true";
      mailTypeNode = element.Attributes["include_replied"];
      if(mailTypeNode != null)
      {
        ReplyType rep;
        if(Enum.TryParse(mailTypeNode.Value, out rep))
        {
          IncludeReplied = (from d in IncludeRepliedOptions where d.Kind == rep select d).SingleOrDefault();
        }
      }
      mailTypeNode = element.Attributes["fwd_envelop_type"];
      if(mailTypeNode != null)
      {
        ForwardType wvt;
        if(Enum.TryParse(mailTypeNode.Value, out wvt))
        {
          // If no option has the parsed kind, null is assigned and the getter later falls back to
          // the default option.
          ForwardEnvelope = (from d in ForwardEnvelopeOptions where d.Kind == wvt select d).SingleOrDefault();
        }
      }
      mailTypeNode = element.Attributes["submessage_download"];
      // Reading ForwardEnvelope goes through its getter, which supplies the default when none is
      // set. The flag is stored on that option object itself, not on this view model.
      if((mailTypeNode != null) && (this.ForwardEnvelope != null))
      {
        this.ForwardEnvelope.IsSubMessageActive = mailTypeNode.Value == "true";
      }
      mailTypeNode = element.Attributes["markup_language"];
      if(mailTypeNode != null)
      {
        int lcid;
        // The attribute holds a culture LCID as decimal text, and it is written to the account,
        // not the message. An LCID missing from Account.Cultures sets MarkupCulture to null, while
        // unparseable text leaves it unchanged.
        if(!string.IsNullOrEmpty(mailTypeNode.Value) && int.TryParse(mailTypeNode.Value, out lcid))
          Account.MarkupCulture = (from d in Account.Cultures where d.LCID == lcid select d).SingleOrDefault();
      }

      XmlNode bodyNode = element.SelectSingleNode("body");
      XmlNodeList cdataNodes = bodyNode.SelectNodes("text");

      // Each text child names its format in its type attribute, and only its first CDATA child is
      // read. Unknown types are skipped, and a repeated type overwrites the earlier value.
      foreach(XmlNode node in cdataNodes)
      {
        switch(node.Attributes["type"].Value)
        {
          case "plain":
            foreach(XmlNode child in node.ChildNodes)
            {
              if(child.NodeType == XmlNodeType.CDATA)
              {
                PlainBody = (child as XmlCDataSection).Value;
                break;
              }
            }
            break;
          case "html":
            foreach(XmlNode child in node.ChildNodes)
            {
              if(child.NodeType == XmlNodeType.CDATA)
              {
                HtmlBody = (child as XmlCDataSection).Value;
                break;
              }
            }
            break;
          case "xaml":
            foreach(XmlNode child in node.ChildNodes)
            {
              if(child.NodeType == XmlNodeType.CDATA)
              {
                XamlBody = (child as XmlCDataSection).Value;
                break;
              }
            }
            break;
        }

      }

      // Loaded attachments are appended to the current collection without clearing it first. The
      // collection handler sets each one's Owner and the count.
      XmlNodeList attachments = element.SelectNodes("attachments/data");
      foreach(XmlNode value in attachments)
      {
        EmailAttachment attachment = new EmailAttachment();
        attachment.LoadFromXml(value);
        Attachments.Add(attachment);
      }
      // For both css_group and signature, a mailbox entry with the same name is preferred so edits
      // reach the shared entry; otherwise the loaded copy is used on its own.
      XmlNode csslink = bodyNode.SelectSingleNode("css_group");
      if(csslink != null)
      {
        var csslinkData = new StyleSheetViewModel();
        csslinkData.LoadFromXml(csslink);
        var cssLink = (from d in Account.Mailbox.StylesheetGroups
                       where d.Name == csslinkData.Name
                       select d).SingleOrDefault();
        if(cssLink != null) CssGroup = cssLink;
        else CssGroup = csslinkData;
      }

      var signLink = bodyNode.SelectSingleNode("signature");
      if(signLink != null)
      {
        var signLinkData = new TemplatePart();
        signLinkData.LoadFromXml(signLink);
        // Signatures are matched by kind and name, not by id. SingleOrDefault throws if the
        // mailbox holds two with the same kind and name.
        var signitre = (from d in Account.Mailbox.Signatures
                        where d.Kind == signLinkData.Kind && d.Name == signLinkData.Name
                        select d).SingleOrDefault();
        if(signitre != null) Signature = signitre;
        else Signature = signLinkData;
      }
    } // void Load

    /// <summary>
    /// Writes the editor's state into element, creating attributes and child nodes as needed and
    /// updating existing ones in place. It returns true when any attribute or node was added,
    /// removed or changed, so the caller can tell whether the stored draft differs. New nodes come
    /// from element's OwnerDocument.
    /// </summary>
    public bool SaveTo(XmlNode element)
    {
      bool ret = false;
      XmlAttribute attr = element.Attributes["type"];
      if(attr == null)
      {
        attr = element.OwnerDocument.CreateAttribute("type");
        attr.Value = (MessageType == null) ? "" : MessageType.Kind.ToString();
        element.Attributes.Append(attr);
        ret = true;
      }
      else
      {
        // This is the first comparison, so ret is assigned here rather than combined with an
        // earlier result.
        string test = (MessageType == null) ? "" : MessageType.Kind.ToString();
        ret = test != attr.Value;
        if(ret) attr.Value = test;
      }

      attr = element.Attributes["subject"];
      if(attr == null)
      {
        attr = element.OwnerDocument.CreateAttribute("subject");
        attr.Value = Subject;
        element.Attributes.Append(attr);
        ret = true;
      }
      else
      {
        // Each later attribute ORs its own difference into ret, so a change found earlier is not
        // lost.
        ret = ret || attr.Value != Subject;
        attr.Value = Subject;
      }
      attr = element.Attributes["priority"];
      if(attr == null)
      {
        attr = element.OwnerDocument.CreateAttribute("priority");
        attr.Value = (Priority == null) ? "" : Priority.Kind.ToString();
        element.Attributes.Append(attr);
        ret = true;
      }
      else
      {
        string test = (Priority == null) ? "" : Priority.Kind.ToString();
        ret = ret || (test != attr.Value);
        // Here the stored value is rewritten only while ret is true, and ret also reflects changes
        // found in earlier attributes.
        if(ret) attr.Value = test;
      }
      attr = element.Attributes["design_block"];
      if(attr == null)
      {
        attr = element.OwnerDocument.CreateAttribute("design_block");
        attr.Value = DesignBlock ? "true" : "false";
        element.Attributes.Append(attr);
        ret = true;
      }
      else
      {
        // Any stored text other than "true" counts as false. For example, stored "True" with
        // DesignBlock off counts as no change, but the value is still rewritten as "false".
        ret = ret || ((DesignBlock && attr.Value != "true") || (!DesignBlock && attr.Value == "true"));
        attr.Value = DesignBlock ? "true" : "false";
      }
      attr = element.Attributes["include_replied"];
      if(attr == null)
      {
        attr = element.OwnerDocument.CreateAttribute("include_replied");
        // IncludeReplied and ForwardEnvelope are read through getters that fall back to a default
        // option, so a kind is available to write.
        attr.Value = IncludeReplied.Kind.ToString();
        element.Attributes.Append(attr);
        ret = true;
      }
      else
      {
        ret = ret || attr.Value != IncludeReplied.Kind.ToString();
        attr.Value = IncludeReplied.Kind.ToString();
      }
      attr = element.Attributes["fwd_envelop_type"];
      if(attr == null)
      {
        attr = element.OwnerDocument.CreateAttribute("fwd_envelop_type");
        attr.Value = ForwardEnvelope.Kind.ToString();
        element.Attributes.Append(attr);
        ret = true;
      }
      else
      {
        ret = ret || attr.Value != ForwardEnvelope.Kind.ToString();
        attr.Value = ForwardEnvelope.Kind.ToString();
      }
      attr = element.Attributes["submessage_download"];
      if(attr == null)
      {
        attr = element.OwnerDocument.CreateAttribute("submessage_download");
        // Lowercase "true" and "false" match the exact comparison Load makes for this flag.
        attr.Value = ForwardEnvelope.IsSubMessageActive ? "true" : "false";
        element.Attributes.Append(attr);
        ret = true;
      }
      else
      {
        ret = ret || (ForwardEnvelope.IsSubMessageActive && attr.Value != "true") || (!ForwardEnvelope.IsSubMessageActive && attr.Value == "true");
        attr.Value = ForwardEnvelope.IsSubMessageActive ? "true" : "false";
      }
      attr = element.Attributes["markup_language"];
      if(attr == null)
      {
        attr = element.OwnerDocument.CreateAttribute("markup_language");
        // When no markup culture is set, an empty value is written, which Load skips.
        attr.Value = (Account.MarkupCulture == null) ? "" : Account.MarkupCulture.LCID.ToString();
        element.Attributes.Append(attr);
        ret = true;
      }
      else
      {
        string lcid = (Account.MarkupCulture == null) ? "" : Account.MarkupCulture.LCID.ToString();
        ret = ret || lcid != attr.Value;
        attr.Value = lcid;
      }

      XmlNode bodyNode = element.SelectSingleNode("body");
      if(bodyNode == null)
      {
        bodyNode = element.OwnerDocument.CreateElement("body");
        element.AppendChild(bodyNode);
        ret = true;
      }
      // Only a non-empty body is written or compared; an empty body drops the stored one.
      if(!string.IsNullOrEmpty(PlainBody))
      {
        // The node is found by its type attribute. A new node gets that attribute and a single
        // CDATA section holding the text.
        XmlNode bodynode = bodyNode.SelectSingleNode("text[@type='plain']");
        if(bodynode == null)
        {
          bodynode = element.OwnerDocument.CreateElement("text");
          bodyNode.AppendChild(bodynode);
          attr = element.OwnerDocument.CreateAttribute("type");
          attr.Value = "plain";
          bodynode.Attributes.Append(attr);
          XmlCDataSection bodyCode = element.OwnerDocument.CreateCDataSection(PlainBody);
          bodynode.AppendChild(bodyCode);
          ret = true;
        }
        else
        {
          // Every CDATA child of an existing node is compared and overwritten; any other children
          // are left as they are.
          foreach(XmlNode child in bodynode.ChildNodes)
          {
            if(child.NodeType == XmlNodeType.CDATA)
            {
              if(PlainBody != (child as XmlCDataSection).Value)
              {
                (child as XmlCDataSection).Value = PlainBody;
                ret = true;
              }
            }
          }
        }
      }
      else if(RemoveStored(bodyNode, "text[@type='plain']"))
        ret = true;
      if(!string.IsNullOrEmpty(HtmlBody))
      {
        // Same handling as the plain body, for the HTML text node.
        XmlNode bodynode = bodyNode.SelectSingleNode("text[@type='html']");
        if(bodynode == null)
        {
          bodynode = element.OwnerDocument.CreateElement("text");
          bodyNode.AppendChild(bodynode);
          attr = element.OwnerDocument.CreateAttribute("type");
          attr.Value = "html";
          bodynode.Attributes.Append(attr);
          XmlCDataSection bodyCode = element.OwnerDocument.CreateCDataSection(HtmlBody);
          bodynode.AppendChild(bodyCode);
          ret = true;
        }
        else
        {
          foreach(XmlNode child in bodynode.ChildNodes)
          {
            if(child.NodeType == XmlNodeType.CDATA)
            {
              if(HtmlBody != (child as XmlCDataSection).Value)
              {
                (child as XmlCDataSection).Value = HtmlBody;
                ret = true;
              }
            }
          }
        }
      }
      else if(RemoveStored(bodyNode, "text[@type='html']"))
        ret = true;
      if(!string.IsNullOrEmpty(XamlBody))
      {
        // Same handling again, for the XAML text node.
        XmlNode bodynode = bodyNode.SelectSingleNode("text[@type='xaml']");
        if(bodynode == null)
        {
          bodynode = element.OwnerDocument.CreateElement("text");
          bodyNode.AppendChild(bodynode);
          attr = element.OwnerDocument.CreateAttribute("type");
          attr.Value = "xaml";
          bodynode.Attributes.Append(attr);
          XmlCDataSection bodyCode = element.OwnerDocument.CreateCDataSection(XamlBody);
          bodynode.AppendChild(bodyCode);
          ret = true;
        }
        else
        {
          foreach(XmlNode child in bodynode.ChildNodes)
          {
            if(child.NodeType == XmlNodeType.CDATA)
            {
              if(XamlBody != (child as XmlCDataSection).Value)
              {
                (child as XmlCDataSection).Value = XamlBody;
                ret = true;
              }
            }
          }
        }
      }
      else if(RemoveStored(bodyNode, "text[@type='xaml']"))
        ret = true;
      // Attachment data nodes are matched to attachments by their file_path attribute.
      XmlNode attachments = element.SelectSingleNode("attachments");
      if(attachments == null)
      {
        attachments = element.OwnerDocument.CreateElement("attachments");
        element.AppendChild(attachments);
        foreach(EmailAttachment attachment in Attachments)
        {
          XmlNode data = element.OwnerDocument.CreateElement("data");
          attachment.SaveToXml(data);
          attachments.AppendChild(data);
        }
        ret = true;
      }
      else
      {
        // The list starts with every existing data node. Each node matched below is taken out, and
        // those left over, which belong to attachments no longer present, are deleted at the end.
        List<XmlNode> children = new List<XmlNode>();
        foreach(XmlNode child in attachments.SelectNodes("data"))
        {
          children.Add(child);
        }
        foreach(EmailAttachment attachment in Attachments)
        {
          // The query runs again for each attachment, so nodes appended earlier in this loop can
          // also be found. Two attachments with the same FilePath resolve to the same node.
          XmlNode data = attachments.SelectNodes("data").Cast<XmlNode>().FirstOrDefault(d => d.Attributes["file_path"] != null && d.Attributes["file_path"].Value == attachment.FilePath);
          if(data == null)
          {
            data = element.OwnerDocument.CreateElement("data");
            attachments.AppendChild(data);
            attachment.SaveToXml(data);
            ret = true;
          }
          else
          {
            // SaveToXml runs in both branches, and its result is used only while no change has
            // been seen. Using ret || ... instead would skip the write once ret was true.
            if(!ret) ret = attachment.SaveToXml(data);
            else attachment.SaveToXml(data);
            children.Remove(data);
          }
        }
        foreach(XmlNode child in children)
        {
          attachments.RemoveChild(child);
        }
      }
      // A null CssGroup leaves any stored css_group node in place; the signature branch below
      // removes its node instead.
      if(CssGroup != null)
      {
        XmlNode csslink = bodyNode.SelectSingleNode("css_group");
        if(csslink == null) csslink = element.OwnerDocument.CreateElement("css_group");
        if(!ret) ret = this.CssGroup.SaveToXml(csslink);
        else this.CssGroup.SaveToXml(csslink);
        // A new node is attached here. For a node already under body, AppendChild moves it to the
        // end rather than duplicating it.
        bodyNode.AppendChild(csslink);
      }
      if(this.Signature != null)
      {
        XmlNode signLink = bodyNode.SelectSingleNode("signature");
        if(signLink == null) signLink = element.OwnerDocument.CreateElement("signature");
        if(!ret) ret = this.Signature.SaveToXml(signLink);
        else this.Signature.SaveToXml(signLink);
        bodyNode.AppendChild(signLink);
      }
      else if(RemoveStored(bodyNode, "signature"))
        ret = true;

      return ret;
    } // bool SaveTo

    // A part that is no longer set drops the node stored for it; true when one was removed.
    static bool RemoveStored(XmlNode bodyNode, string path)
    {
      // Only the first node matching the path is removed.
      XmlNode old = bodyNode.SelectSingleNode(path);
      if(old == null) return false;
      bodyNode.RemoveChild(old);
      return true;
    }

    /// <summary>
    /// True when anything a user could lose is set: an attachment, a non-blank subject or body, a
    /// signature, or a chosen priority. Whitespace-only text counts as empty. The message type and
    /// the reply and forward options are not considered.
    /// </summary>
    public bool HasContent { get { return (this.Attachments.Count > 0) || !string.IsNullOrWhiteSpace(this.Subject) || (this.Signature != null) || (this.Priority != null) || !string.IsNullOrWhiteSpace(this.PlainBody) || !string.IsNullOrWhiteSpace(this.HtmlBody) || !string.IsNullOrWhiteSpace(this.XamlBody); } }

    /// <summary>
    /// Prepares the editor for a new message. dontclearCollections guards only the sender name and
    /// address; the recipient lists are cleared either way. Signature, style group, message type,
    /// DesignBlock and the reply and forward options keep their values.
    /// </summary>
    public void Reset(bool dontclearCollections = false)
    {
      Mode = MessageEditMode.NewMessage;

      Subject = "";
      PlainBody = "";
      HtmlBody = "";
      XamlBody = "";
      Priority = null;
      // Clearing fires the collection handler, which brings AttachmentCount to 0.
      Attachments.Clear();
      SendState = SendStatus.Stopped;
      Progress = 0;
      CanEdit = true;
      Account.FromRecipients.Contacts.Clear();
      Account.ToRecipients.Contacts.Clear();
      Account.CcRecipients.Contacts.Clear();
      Account.BccRecipients.Contacts.Clear();
      Account.ReplyRecipients.Contacts.Clear();
      if(Account.OutgoingSettings != null && !dontclearCollections)
      {
        Account.OutgoingSettings.SenderDisplayName = "";
        Account.OutgoingSettings.SenderAddress = "";
      }
    } // void Reset()

    #region Commands
    /// <summary>
    /// Returns the stored command, or a RelayCommand bound to AddAttachment when the field holds
    /// none.
    /// </summary>
    public ICommand AddAttachmentCommand { get { return addAttachmentCommand ?? new RelayCommand(AddAttachment); } }

    private void AddAttachment()
    {
      // Opens a multi-select dialog that starts in the process's current directory;
      // CheckFileExists rejects names of files that do not exist.
      OpenFileDialog dialog = new OpenFileDialog();
      dialog.InitialDirectory = Directory.GetCurrentDirectory();
      dialog.CheckFileExists = true;
      dialog.Multiselect = true;
      if(dialog.ShowDialog().GetValueOrDefault())
      {
        foreach(string filename in dialog.FileNames)
        {
          // Each chosen file becomes one attachment, and adding it sets its Owner and the count
          // through the collection handler.
          EmailAttachment attachment = EmailAttachment.FromFile(filename);
          attachments.Add(attachment);
        }
      }
    } // void AddAttachment


    public ICommand RemoveAttachmentCommand { get { return deleteAttachmentCommand ?? new RelayCommand<EmailAttachment>(DeleteAttachment); } }

    private void DeleteAttachment(EmailAttachment data)
    {
      // A null argument is ignored, and removing an item that is not in the list has no effect.
      if(data != null) attachments.Remove(data);
    } // void DeleteAttachment


    public ICommand AddSignatureCommand { get { return addSignatureCommand ?? new RelayCommand<SignatureFormat>(AddSignature); } }

    /// <summary>
    /// Creates a signature of the requested format with a default name from resources and adds it
    /// to the mailbox. It then tells bindings to re-read the matching list and selects the new
    /// part, which records its id for that format. For a format other than text or HTML, the part
    /// is still added and selected, but no list is refreshed.
    /// </summary>
    private void AddSignature(SignatureFormat type)
    {
      TemplatePart sign = new TemplatePart();
      sign.Name = Resources.batName;
      sign.Kind = type;
      Account.Mailbox.Signatures.Add(sign);

      switch(type)
      {
        case SignatureFormat.TextSig:
          RaisePropertyChanged("TextSignatures");
          break;
        case SignatureFormat.HtmlSig:
          RaisePropertyChanged("HtmlSignatures");
          break;
      }
      Signature = sign;
    } // void AddSignature


    public ICommand RemoveSignatureCommand { get { return delSignatureCommand ?? new RelayCommand<TemplatePart>(DelSignature); } }

    private void DelSignature(TemplatePart element)
    {
      // Removes the part from the mailbox and refreshes the list for its format.
      Account.Mailbox.Signatures.Remove(element);

      switch(element.Kind)
      {
        case SignatureFormat.TextSig:
          RaisePropertyChanged("TextSignatures");
          break;
        case SignatureFormat.HtmlSig:
          RaisePropertyChanged("HtmlSignatures");
          break;
      }
      // The selection is cleared only when the removed part is the selected instance, which also
      // forgets both remembered ids.
      if(object.ReferenceEquals(this.Signature, element)) this.Signature = null;
    } // void DelSignature


    public ICommand AddCssGroupCommand { get { return addCssCommand ?? new RelayCommand(AddCss); } }

    /// <summary>
    /// Adds a style group named from resources to the mailbox and refreshes CssGroups, without
    /// selecting the new group.
    /// </summary>
    private void AddCss()
    {
      StyleSheetViewModel csslink = new StyleSheetViewModel();
      csslink.Name = Resources.label_batNewName;
      Account.Mailbox.StylesheetGroups.Add(csslink);
      this.RaisePropertyChanged("CssGroups");
    } // void AddCss


    public ICommand RemoveCssGroupCommand { get { return deleteCssCommand ?? new RelayCommand<StyleSheetViewModel>(DeleteCss); } }

    private void DeleteCss(StyleSheetViewModel cssGrp)
    {
      Account.Mailbox.StylesheetGroups.Remove(cssGrp);
      this.RaisePropertyChanged("CssGroups");
      // The selection is cleared only when the removed group is the selected instance.
      if(object.ReferenceEquals(cssGrp, this.CssGroup)) CssGroup = null;
    } // void DeleteCss
    #endregion Commands

    /// <summary>
    /// Read and written only through the Account property.
    /// </summary>
    private WeakReference account = null;
    private EditState editState = EditState.Editing;
    private MessageEditMode mode = MessageEditMode.NewMessage;
    private string subject = "";
    private string xamlContent = "";
    private int attachmentCount = 0;
    private bool designBlock = false;
    private bool canEdit = true;
    private bool isBusy = false;
    private SendStatus status = SendStatus.Stopped;
    private double progress = 0;

    #region ICommand
    private ICommand addAttachmentCommand = null;
    private ICommand deleteAttachmentCommand = null;
    private ICommand addSignatureCommand = null;
    private ICommand delSignatureCommand = null;
    private ICommand addCssCommand = null;
    private ICommand deleteCssCommand = null;
    #endregion
  }
}
