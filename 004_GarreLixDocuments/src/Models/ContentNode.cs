/*
 * ContentNode is a WPF dependency object for one text or binary content item of a document,
 * exposing its value and status as bindable dependency properties. A DocumentContent object
 * (TextContent or BinaryContent) holds the stored value. Property setters write user edits into
 * that object, raise NeedsSave and stamp Modified. Refresh, SyncText, SyncData, ChangeCulture and
 * the ActiveCulture setter load values from a Localizer or from page resources while IsUpdating is
 * raised, so the setters don't echo them back. Most accessors marshal to the object's Dispatcher,
 * per-culture state is kept in LCID-keyed dictionaries, and edits to linked nodes go through a
 * confirmation dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Text;
using GarreLix.Resources.Shared;
using GarreLix.Documents.Converters;
using GarreLix.UIControls;
using GarreLix.Documents.Settings;
using GarreLix.Code.Globalization;
using System.Globalization;
using GarreLix.Documents.Dialogs;

namespace GarreLix.Documents.Models
{
  /// <summary>
  /// The node is tied to the Dispatcher of the thread that created it. Accessors that may be called
  /// from elsewhere run their work synchronously on that thread through Dispatcher.Invoke.
  /// </summary>
  public class ContentNode : DependencyObject, IContentNode
  {
    /// <summary>
    /// The change callback routes every new TextProperty value, including one set by a binding,
    /// through the Text setter. WPF only invokes it when the effective value actually changes, so
    /// re-setting the same text does nothing.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        "Text", typeof(string), typeof(ContentNode),
        new UIPropertyMetadata("", delegate(DependencyObject d, DependencyPropertyChangedEventArgs args)
      {
        (d as ContentNode).Text = args.NewValue as string;
      }));

    /// <summary>
    /// As with Text, a changed DataProperty value is pushed through the Data setter, which compares
    /// bytes before storing and flagging the node.
    /// </summary>
    public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
      "Data", typeof(byte[]), typeof(ContentNode),
      new UIPropertyMetadata(null,
        delegate(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
          (d as ContentNode).Data = args.NewValue as byte[];
        }));

    /// <summary>
    /// True once SyncText or SyncData has loaded the values for the current culture. Both methods
    /// return early while it is set. It has no callback, so SetValue here never touches the
    /// content.
    /// </summary>
    public static readonly DependencyProperty IsSyncedProperty = DependencyProperty.Register(
      "IsSynced", typeof(bool), typeof(ContentNode),
      new UIPropertyMetadata(false));

    /// <summary>
    /// Set from the translation lookup when the culture changes and from the ContentId setter when
    /// an ID is assigned or cleared. The sync methods refuse to load while it is false.
    /// </summary>
    public static readonly DependencyProperty HasIdProperty = DependencyProperty.Register(
      "HasId", typeof(bool), typeof(ContentNode),
      new UIPropertyMetadata(false));

    /// <summary>
    /// Defaults to true. SetTextAndBuffer treats a linked node with false as still attached and
    /// detaches it when the user confirms separation.
    /// </summary>
    public static readonly DependencyProperty IsDetachedProperty = DependencyProperty.Register(
      "IsDetached", typeof(bool), typeof(ContentNode),
      new UIPropertyMetadata(true));

    /// <summary>
    /// Raised by the Text and Data setters after a real change and cleared by SyncText and SyncData
    /// after loading.
    /// </summary>
    public static readonly DependencyProperty NeedsSaveProperty = DependencyProperty.Register(
      "NeedsSave", typeof(bool), typeof(ContentNode),
      new UIPropertyMetadata(false));

    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
      "Title", typeof(string), typeof(ContentNode),
      new UIPropertyMetadata(""));

    /// <summary>
    /// Derived from the MIME type prefix in the MimeType setter rather than set independently.
    /// </summary>
    public static readonly DependencyProperty MediaTypeProperty = DependencyProperty.Register(
      "MediaType", typeof(MediaKind), typeof(ContentNode),
      new UIPropertyMetadata(MediaKind.Unknown));

    /// <summary>
    /// The callback sends MIME changes through the MimeType setter, so MediaType is recomputed and
    /// Content.MimeType is kept in step outside IsUpdating.
    /// </summary>
    public static readonly DependencyProperty MimeTypeProperty = DependencyProperty.Register(
      "MimeType", typeof(string), typeof(ContentNode),
      new UIPropertyMetadata("",
        delegate(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as ContentNode).MimeType = args.NewValue as string;
        }));

    public static readonly DependencyProperty CreatedProperty = DependencyProperty.Register(
      "Created", typeof(DateTime), typeof(ContentNode),
      new UIPropertyMetadata(DateTime.MinValue));

    /// <summary>
    /// When true, culture switches also refresh DataText from the newly loaded Data.
    /// </summary>
    public static readonly DependencyProperty IsDecodedProperty = DependencyProperty.Register(
      "IsDecoded", typeof(bool), typeof(ContentNode),
      new UIPropertyMetadata(false));

    /// <summary>
    /// A null value means "not yet computed". The Checksum getter fills it lazily from
    /// ChecksumProvider.
    /// </summary>
    public static readonly DependencyProperty ChecksumProperty = DependencyProperty.Register(
      "Checksum", typeof(string), typeof(ContentNode),
      new UIPropertyMetadata(null,
        delegate(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as ContentNode).Checksum = args.NewValue as string;
        }));

    /// <summary>
    /// A UTF-8 text view of Data. The callback sends writes through the DataText setter, which
    /// encodes them back into DataProperty unless IsUpdating is set.
    /// </summary>
    public static readonly DependencyProperty DataTextProperty = DependencyProperty.Register(
      "DataText", typeof(string), typeof(ContentNode),
      new UIPropertyMetadata(null,
        delegate(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as ContentNode).DataText = args.NewValue as string;
        }));

    public static readonly DependencyProperty ModifiedProperty = DependencyProperty.Register(
      "Modified", typeof(DateTime), typeof(ContentNode),
      new UIPropertyMetadata(DateTime.MinValue));

    /// <summary>
    /// A unique identifier for instances of this class
    /// </summary>
    public string InstanceId
    {
      // Created lazily on first read by hashing a fresh Guid's bytes with HashHelper and
      // lower-casing the result. It then stays fixed unless assigned.
      get
      {
        if (instanceId == null)
        {
          Guid InstanceId = Guid.NewGuid();
          instanceId = HashHelper.ComputeHash(InstanceId.ToByteArray()).ToLower();
        }
        return instanceId;
      }
      set { instanceId = value; }
    }
    public NodeKind NodeType
    {
      get
      {
        return nodeType;
      }
      set
      {
        // Keeps Content matching the kind: an existing object of the right type is kept, otherwise
        // a new empty one is created. Any other kind clears Content. The Content setter called
        // here also writes nodeType, which the last line confirms.
        switch (value)
        {
          case NodeKind.TextNode:
            Content = Content is TextContent ? Content : new TextContent();
            break;
          case NodeKind.BinaryNode:
            Content = Content is BinaryContent ? Content : new BinaryContent();
            break;
          default:
            Content = null;
            break;
        }
        nodeType = value;
      }
    }
    public DocumentContent Content
    {
      get
      {
        return content;
      }
      set
      {
        // The node kind follows the runtime type of the assigned content, so NodeType and Content
        // stay consistent whichever one is set. Null or any other type gives Unknown.
        if (value is TextContent)
          nodeType = NodeKind.TextNode;
        else if (value is BinaryContent)
          nodeType = NodeKind.BinaryNode;
        else
          nodeType = NodeKind.Unknown;
        content = value;
      }
    }
    /// <summary>
    /// Holds per-culture BinaryContent copies created by GetContentForCulture for cultures other
    /// than the store's active culture. The list is created on first access.
    /// </summary>
    public List<DocumentContent> ContentVariants
    {
      get
      {
        if (contentVariants == null)
          contentVariants = new List<DocumentContent>();
        return contentVariants;
      }
      set { contentVariants = value; }
    }
    public CultureItem ActiveCulture
    {
      get
      {
        // Until a culture is assigned, this wraps DocumentStore.ActiveCulture, so a fresh node
        // reports the store's culture.
        if (activeCulture == null)
          activeCulture = new CultureItem(DocumentStore.ActiveCulture);
        return activeCulture;
      }
      set
      {
        // Switching culture saves the outgoing culture's IsSynced and HasId into the LCID
        // dictionaries, then restores or initializes them for the incoming culture before loading
        // its data.
        Action<CultureItem> action = delegate(CultureItem culture)
        {
          if (culture == null)
            return;
          // Only a different LCID triggers the switch. The same LCID just replaces the CultureItem
          // object.
          if (activeCulture == null || culture.CulInfo.LCID != activeCulture.CulInfo.LCID)
          {
            if (activeCulture != null)
            {
              // Saving before the switch means that returning to this culture later restores its
              // synced and translated state instead of starting over.
              syncedByLcid[activeCulture.CulInfo.LCID] = IsSynced;
              ValidByLcid[activeCulture.CulInfo.LCID] = HasId;
            }
    
            bool IsCustomized;
            // On the first visit to a culture, the node counts as not synced and that is recorded.
            if (!syncedByLcid.TryGetValue(culture.CulInfo.LCID, out IsCustomized))
            {
              IsCustomized = false;
              syncedByLcid.Add(culture.CulInfo.LCID, false);
            }
            SetValue(IsSyncedProperty, IsCustomized);
    
            bool IsLocalized;
            // On the first visit, the Localizer is asked whether a translation exists for this
            // page key and ID. The answer is cached and copied onto the CultureItem, so a
            // Localizer must be set here.
            if (!ValidByLcid.TryGetValue(culture.CulInfo.LCID, out IsLocalized))
            {
              IsLocalized = Localizer.HasTranslation(culture.CulInfo.LCID, Content.PageKey, Content.ID);
              ValidByLcid.Add(culture.CulInfo.LCID, IsLocalized);
              culture.IsLocalized = IsLocalized;
            }
            SetValue(HasIdProperty, IsLocalized);
    
            // Assigned before GetContentForCulture, which returns null for any LCID other than the
            // active culture's.
            activeCulture = culture;
    
            BinaryContent local = GetContentForCulture(culture.CulInfo.LCID);
            // Data is loaded only when a translation exists and this culture has not been synced
            // yet. SyncData repeats the IsSynced and HasId check itself.
            if (IsLocalized && !IsCustomized)
              SyncData();
    
            // Pushes the culture's stored values into the dependency properties. The MimeType
            // callback also updates MediaType.
            SetValue(DataProperty, local.Data);
            SetValue(CreatedProperty, local.CreationTime.ToLocalTime());
            SetValue(ModifiedProperty, local.Modified.ToLocalTime());
            SetValue(MimeTypeProperty, local.MimeType);
    
            // The DataText refresh runs under IsUpdating so the DataText callback doesn't
            // re-encode the text back into Data.
            if (IsDecoded)
            {
              IsUpdating = true;
              if (local.Data == null)
                SetValue(DataTextProperty, null);
              else
                SetValue(DataTextProperty, Encoding.UTF8.GetString(Data));
              IsUpdating = false;
            }
          }
    
           activeCulture = culture;
        };
    
        // Invoke runs the action synchronously on the UI thread, so the switch is complete when
        // the setter returns.
        if (!this.Dispatcher.CheckAccess())
          this.Dispatcher.Invoke(action, value);
        else
          action(value);
      }
    }
    public string ContentId
    {
      get
      {
        return contentId;
      }
      set
      {
        // Compared with Content.ID rather than the contentId field, so the bookkeeping runs
        // whenever the stored content ID differs.
        if (value != Content.ID)
        {
          // The HasId value from before the change is captured so the step that loses the ID can
          // be detected below.
          bool flag = HasId;
          // This reads Content.ID before it is reassigned, so OldId keeps the previous value.
          string OldId = Content.ID;
          Content.ID = value;
          HasId = !string.IsNullOrEmpty(value);
          // IdRemoved is set only on the transition from a non-empty ID to an empty one.
          if (!string.IsNullOrEmpty(OldId) && string.IsNullOrEmpty(value))
            Content.IdRemoved = true;
          // When the node loses its ID, it leaves the store's list of nodes sharing the old ID. If
          // that list becomes empty, the composed page key is added to LoadedPaths once.
          if (flag && !HasId)
          {
            List<ContentNode> Localizations;
            if (DocumentStore.SourcesByKey.TryGetValue(OldId, out Localizations))
            {
              Localizations.Remove(this);
              string key = DocumentStore.ComposePageKey(OldId, EffectiveSettings.PageKey);
              if (Localizations.Count == 0 && !DocumentStore.LoadedPaths.Contains(key))
                DocumentStore.LoadedPaths.Add(key);
            }
          }
          Content.ID = value;
    
          // The resource name follows the same rule the sync methods use for lookup keys. With
          // file resources off, ID "Header" gives the name "RS_Header".
          if (DocumentStore.UseFileResources)
            Content.Name = DocumentStore.ResourceIdToGuid(value);
          else 
            Content.Name = "RS_" + value;
        }
        contentId = value;
      }
    }
    public string Text
    {
      get
      {
        Func<string> getter = delegate()
        {
          return (string)GetValue(TextProperty);
        };
        if (this.Dispatcher.CheckAccess())
          return getter();
        else
          return this.Dispatcher.Invoke(getter);
      }
      set
      {
        Action<string> setter = delegate(string value1)
        {
          // Only text nodes accept text. Writes made while IsUpdating is set come from loading or
          // localizing, and are ignored so they aren't marked as edits.
          if (NodeType == NodeKind.TextNode)
          {
            if (!IsUpdating)
            {
              TextContent Content = this.Content as TextContent;
              if (Content.Text != value1)
              {
                // When the stored text was empty, the content ID is cleared through the ContentId
                // setter. Otherwise, with linked nodes present, the change is first offered to
                // them through SetTextAndBuffer.
                if (string.IsNullOrEmpty(Content.Text))
                  ContentId = "";
                else if (LinkedNodes.Count > 0)
                  SetTextAndBuffer(value1, null);
    
                (this.Content as TextContent).Text = value1;
                // Content.Text is updated before SetValue. The TextProperty callback re-enters
                // this setter, finds equal text and stops.
                SetValue(TextProperty, value1);
                SetValue(NeedsSaveProperty, true);
                SetValue(ModifiedProperty, DateTime.Now);
              }
            }
          }
        };
    
        if (this.Dispatcher.CheckAccess())
          setter(value);
        else
          this.Dispatcher.Invoke(setter, value);
      }
    }
    public byte[] Data
    {
      get
      {
        Func<byte[]> getter = delegate()
        {
          return (byte[])GetValue(DataProperty);
        };
        if (this.Dispatcher.CheckAccess())
          return getter();
        else
          return this.Dispatcher.Invoke(getter);
      }
      set
      {
        Action<byte[]> setter = delegate(byte[] value1)
        {
          // Binary edits are ignored for text nodes and while IsUpdating is set.
          if (NodeType == NodeKind.BinaryNode && !IsUpdating)
          {
            BinaryContent Content = null;
            // Writes go to the main content for the store's culture, otherwise to the active
            // culture's variant. GetContentForCulture creates that variant during a culture
            // switch. If it is missing, an exception names the culture.
            if (ActiveCulture == null || ActiveCulture.CulInfo.LCID == DocumentStore.ActiveCulture.LCID)
              Content = this.Content as BinaryContent;
            else
            {
              DocumentContent variant = ContentVariants
                .Where(d => d.Lcid == ActiveCulture.CulInfo.LCID).SingleOrDefault();
              if (variant != null)
                Content = variant as BinaryContent;
              else
                throw new Exception("Content for " + ActiveCulture.DisplayName + " has not been initialized!");
            }

            byte[] streamValue = Content.Data;
            // Both null counts as equal. One null, or different lengths, counts as a change. Equal
            // lengths are compared byte by byte, so {1,2} against {1,3} differs at index 1.
            bool isEqual = (streamValue == null && value1 == null) ||
                           (streamValue != null && value1 != null &&
                            streamValue.Length == value1.Length);
            if (isEqual && streamValue != null)
            {
              for (int i = 0; i < streamValue.Length; i++)
                if (streamValue[i] != value1[i])
                {
                  isEqual = false;
                  break;
                }
            }
    
            if (!isEqual)
            {
              // Linked nodes receive the new bytes before this node's own content is replaced.
              if (LinkedNodes.Count > 0)
                SetTextAndBuffer(null, value1);
    
              // Content.Data is stored before SetValue, so the callback's re-entry finds equal
              // bytes and stops without flagging again.
              Content.Data = value1;
              SetValue(DataProperty, value1);
              SetValue(NeedsSaveProperty, true);
              SetValue(ModifiedProperty, DateTime.Now);
            }
          }
        };
    
        if (this.Dispatcher.CheckAccess())
          setter(value);
        else
          this.Dispatcher.Invoke(setter, value);
      }
    }
    public bool IsSynced
    {
      get
      {
        Func<bool> getter = delegate()
        {
          return (bool)GetValue(IsSyncedProperty);
        };
        if (this.Dispatcher.CheckAccess())
          return getter();
        else
          return this.Dispatcher.Invoke(getter);
      }
      set
      {
        Action<bool> setter = delegate(bool value1)
        {
          SetValue(IsSyncedProperty, value1);
        };
        if (this.Dispatcher.CheckAccess())
          setter(value);
        else
          this.Dispatcher.Invoke(setter, value);
      }
    }
    public bool HasId
    {
      get
      {
        Func<bool> getter = delegate()
        {
          return (bool)GetValue(HasIdProperty);
        };
        if (this.Dispatcher.CheckAccess())
          return getter();
        else
          return this.Dispatcher.Invoke(getter);
      }
      set
      {
        Action<bool> setter = delegate(bool value1)
        {
          SetValue(HasIdProperty, value1);
        };
        if (this.Dispatcher.CheckAccess())
          setter(value);
        else
          this.Dispatcher.Invoke(setter, value);
      }
    }
    public bool IsDetached
    {
      get
      {
        Func<bool> getter = delegate()
        {
          return (bool)GetValue(IsDetachedProperty);
        };
        if (this.Dispatcher.CheckAccess())
          return getter();
        else
          return this.Dispatcher.Invoke(getter);
      }
      set
      {
        Action<bool> setter = delegate(bool value1)
        {
          // The write is skipped when the value is unchanged.
          if (IsDetached != value1)
            SetValue(IsDetachedProperty, value1);
        };
        if (this.Dispatcher.CheckAccess())
          setter(value);
        else
          this.Dispatcher.Invoke(setter, value);
      }
    }
    public bool NeedsSave
    {
      get
      {
        Func<bool> getter = delegate()
        {
          return (bool)GetValue(NeedsSaveProperty);
        };
        if (this.Dispatcher.CheckAccess())
          return getter();
        else
          return this.Dispatcher.Invoke(getter);
      }
      set
      {
        Action<bool> setter = delegate(bool value1)
        {
          if (NeedsSave != value1)
            SetValue(NeedsSaveProperty, value1);
        };
        if (this.Dispatcher.CheckAccess())
          setter(value);
        else
          this.Dispatcher.Invoke(setter, value);
      }
    }
    public string Title
    {
      get
      {
        // The newer accessors use ReadOnUi and WriteOnUi instead of inline delegates. The effect
        // is the same.
        return ReadOnUi(() => (string)GetValue(TitleProperty));
      }
      set
      {
        WriteOnUi(() => SetValue(TitleProperty, value));
      }
    }
    public MediaKind MediaType
    {
      get
      {
        return ReadOnUi(() => (MediaKind)GetValue(MediaTypeProperty));
      }
      set
      {
        WriteOnUi(() => SetValue(MediaTypeProperty, value));
      }
    }
    public ObservableCollection<NodeLink> Notes
    {
      // Not created lazily: it stays null until assigned.
      get { return notes; }
      set { notes = value; }
    }
    public string MimeType
    {
      get
      {
        Func<string> getter = delegate()
        {
          return (string)GetValue(MimeTypeProperty);
        };
        if (this.Dispatcher.CheckAccess())
          return getter();
        else
          return this.Dispatcher.Invoke(getter);
      }
      set
      {
        Action<string> setter = delegate(string value1)
        {
          // Content.MimeType is written only for user changes, while MediaType is recomputed on
          // every call.
          if (!IsUpdating)
            Content.MimeType = value1;
          if (value1 != null)
          {
            // Mapping is by case-sensitive prefix. "image/png" gives Image, "model/x" gives
            // Unknown, and null gives Unknown.
            if (value1.StartsWith("text/"))
              SetValue(MediaTypeProperty, MediaKind.Text);
            else if (value1.StartsWith("image/"))
              SetValue(MediaTypeProperty, MediaKind.Image);
            else if (value1.StartsWith("audio/"))
              SetValue(MediaTypeProperty, MediaKind.Audio);
            else if (value1.StartsWith("video/"))
              SetValue(MediaTypeProperty, MediaKind.Video);
            else if (value1.StartsWith("message/"))
              SetValue(MediaTypeProperty, MediaKind.Message);
            else if (value1.StartsWith("application/"))
              SetValue(MediaTypeProperty, MediaKind.Application);
            else
              SetValue(MediaTypeProperty, MediaKind.Unknown);
          }
          else
            SetValue(MediaTypeProperty, MediaKind.Unknown);
        };
        if (this.Dispatcher.CheckAccess())
          setter(value);
        else
          this.Dispatcher.Invoke(setter, value);
      }
    }
    internal bool IsLoaded
    {
      get
      {
        // Forwards to the content object, so Content must be set. SyncText and SyncData clear it
        // after loading.
        return Content.IsLoaded;
      }
      set
      {
        Content.IsLoaded = value;
      }
    }
    /// <summary>
    /// Media kept outside the document (BlockGenerator): the file or URI named by the node
    /// settings' SourceFile.
    /// </summary>
    public bool IsExternal
    {
      // Reports true whenever the node settings name a SourceFile.
      get { return !string.IsNullOrEmpty(SourceUri); }
    }
    public string SourceUri
    {
      get { return NodeSettings.SourceFile; }
    }
    /// <summary>
    /// The resource set that holds media kept in the document (its image page).
    /// </summary>
    public string LocalPath
    {
      // Null when no effective page settings can be resolved.
      get { return EffectiveSettings == null ? null : EffectiveSettings.ImageResID; }
    }
    public DateTime Created
    {
      get
      {
        return ReadOnUi(() => (DateTime)GetValue(CreatedProperty));
      }
      set { WriteOnUi(() => SetValue(CreatedProperty, value)); }
    }
    public bool IsDecoded
    {
      get
      {
        Func<bool> getter = delegate()
        {
          return (bool)GetValue(IsDecodedProperty);
        };
        if (this.Dispatcher.CheckAccess())
          return getter();
        else
          return this.Dispatcher.Invoke(getter);
      }
      set
      {
        Action<bool> setter = delegate(bool value1)
        {
          SetValue(IsDecodedProperty, value1);
        };
        if (this.Dispatcher.CheckAccess())
          setter(value);
        else
          this.Dispatcher.Invoke(setter, value);
      }
    }
    public string Checksum
    {
      get
      {
        Func<string> getter = delegate()
        {
          // Computed only while the stored checksum is null and a provider is set. SyncText and
          // SyncData install the provider. Without one, null is returned.
          if (GetValue(ChecksumProperty) == null)
          {
            if (ChecksumProvider != null)
            {
              // IsUpdating brackets the computation. The result is cached in the dependency
              // property and reported to ChecksumNotifier only when the node has an ID.
              IsUpdating = true;
              string checksum = ChecksumProvider(ContentId, Document.MimeType);
              SetValue(ChecksumProperty, checksum);
              if (ChecksumNotifier != null && HasId)
                ChecksumNotifier(ContentId, checksum);
              IsUpdating = false;
            }
          }
          return (string)GetValue(ChecksumProperty);
        };
        if (this.Dispatcher.CheckAccess())
          return getter();
        else
          return this.Dispatcher.Invoke(getter);
      }
      set
      {
        Action<string> setter = delegate(string value1)
          {
            // Assigning a checksum forwards it to ChecksumNotifier, and only for nodes with an ID.
            if (ChecksumNotifier != null && HasId)
              ChecksumNotifier(ContentId, value1);
          };
        if (this.Dispatcher.CheckAccess())
          setter(value);
        else
          this.Dispatcher.Invoke(setter, value);
      }
    }
    public string DataText
    {
      get
      {
        // Calls from other threads re-run this getter on the dispatcher.
        if (!this.Dispatcher.CheckAccess())
          return ReadOnUi(() => DataText);
        // The text is decoded from Data on first read and cached. IsUpdating keeps the callback
        // from writing it back into Data.
        if (GetValue(DataTextProperty) == null && Data != null)
        {
          IsUpdating = true;
          SetValue(DataTextProperty, Encoding.UTF8.GetString(Data));
          IsUpdating = false;
        }
        return (string)GetValue(DataTextProperty);
      }
      set
      {
        if (!this.Dispatcher.CheckAccess())
        {
          WriteOnUi(() => DataText = value);
          return;
        }
        // Writes made while IsUpdating is set only refresh the view and are ignored.
        if (IsUpdating)
          return;
        // Null or empty text clears Data. Otherwise the UTF-8 bytes become Data, so "hé" gives 3
        // bytes. The Data callback then stores them and flags the node when they differ.
        if (string.IsNullOrEmpty(value))
          SetValue(DataProperty, null);
        else 
        {
          byte[] ByteData = Encoding.UTF8.GetBytes(value);
          SetValue(DataProperty, ByteData);
        }
      }
    }
    public DateTime Modified
    {
      get
      {
        return ReadOnUi(() => (DateTime)GetValue(ModifiedProperty));
      }
      set { WriteOnUi(() => SetValue(ModifiedProperty, value)); }
    }
    public DateTime Timestamp
    {
      // Read from the content object. Assigning a value has no effect.
      get { return Content.Timestamp; }
      set
      {
      }
    }
    public NodeContainer Container
    {
      get
      {
        // Held through a WeakReference so the node doesn't keep its container alive. Returns null
        // once the container has been collected.
        return containerRef == null
          ? null : containerRef.Target as NodeContainer;
      }
      set { containerRef = new WeakReference(value); }
    }
    public List<WeakReference> ParentRefs
    {
      get 
      {
        // Created empty on first access.
        if (parentRefs == null)
          parentRefs = new List<WeakReference>();
        return parentRefs;
      }
      set { parentRefs = value; }
    }
    public ContentItem Wrap
    {
      get
      {
        // Weakly held like Container, so null is returned after collection.
        return wrapRef == null
          ? null : wrapRef.Target as ContentItem;
      }
      set { wrapRef = new WeakReference(value); }
    }
    public ContentItem Owner
    {
      get
      {
        return ownerRef == null
          ? null : ownerRef.Target as ContentItem;
      }
      set { ownerRef = new WeakReference(value); }
    }
    /// <summary>
    /// An explicit ResourceId on the node takes priority. An empty TextSource or DataSource falls
    /// back to the cached page key (or ResourceId when nothing is cached yet), with ".data" appended for the data page. With no ResourceId,
    /// the settings are copied from the container.
    /// </summary>
    public PageDescriptor EffectiveSettings
    {
      get
      {
        string resourceId = null;
        string textPage = null;
        string dataPage = null;

        // Text and binary nodes resolve pages the same way. Example: ResourceId "Main", no sources
        // set, no cache: text page "Main", data page "Main.data".
        if (NodeType == NodeKind.TextNode)
        {
          if (!string.IsNullOrEmpty(NodeSettings.ResourceId))
          {
            resourceId = NodeSettings.ResourceId;
            textPage = string.IsNullOrEmpty(NodeSettings.TextSource) ?
              (EffectiveSettingsCache == null ? resourceId : EffectiveSettingsCache.PageKey) : NodeSettings.TextSource;
            dataPage = string.IsNullOrEmpty(NodeSettings.DataSource) ?
              (EffectiveSettingsCache == null ? resourceId : EffectiveSettingsCache.PageKey) + ".data" : NodeSettings.DataSource;
          }
        }
        else
        {
          if (!string.IsNullOrEmpty(NodeSettings.ResourceId))
          {
            resourceId = NodeSettings.ResourceId;
            textPage = string.IsNullOrEmpty(NodeSettings.TextSource) ?
              (EffectiveSettingsCache == null ? resourceId : EffectiveSettingsCache.PageKey) : NodeSettings.TextSource;
            dataPage = string.IsNullOrEmpty(NodeSettings.DataSource) ?
              (EffectiveSettingsCache == null ? resourceId : EffectiveSettingsCache.PageKey) + ".data" : NodeSettings.DataSource;
          }
        }

        // With no ResourceId, the container's settings are copied into a fresh cache. A live
        // Container is required here. If it yields null, the previous cache is returned unchanged.
        if (resourceId == null)
        {
          PageDescriptor inherited = Container.EffectiveSettings;
          if (inherited != null)
          {
            EffectiveSettingsCache = new PageDescriptor();
            EffectiveSettingsCache.PageKey = inherited.PageKey;
            EffectiveSettingsCache.TextPage = inherited.TextPage;
            EffectiveSettingsCache.DataPage = inherited.DataPage;
         }
        }
        else if (EffectiveSettingsCache == null
              || EffectiveSettingsCache.PageKey != resourceId
              || EffectiveSettingsCache.TextPage != textPage
              || EffectiveSettingsCache.DataPage != dataPage)
        {
          EffectiveSettingsCache = new PageDescriptor();
          EffectiveSettingsCache.PageKey = resourceId;
          EffectiveSettingsCache.TextPage = textPage;
          EffectiveSettingsCache.DataPage = dataPage;
        }
        return EffectiveSettingsCache;
      }
      set
      {
        // Replaces the cache directly. The getter may overwrite it on the next read.
        this.EffectiveSettingsCache = value;
      }
    }
    public ObservableCollection<ContentNode> LinkedNodes
    {
      get 
      {
        // Nodes sharing this node's content. Edits to Text or Data are pushed to them through
        // SetTextAndBuffer.
        if (linkedNodes == null)
          linkedNodes = new ObservableCollection<ContentNode>();
        return linkedNodes;
      }
      set { linkedNodes = value; }
    }
    public ContentDocument Document
    {
      get
      {
        return document;
      }
      set
      {
          // The document is given a back-reference to this node as its root, so the value must not
          // be null.
          document = value;
          document.RootNode = this;
      }
    }
    public SettingsBase Properties
    {
      get
      {
        // Locally assigned properties win. Otherwise they are looked up by SettingsKey in the
        // store's current settings, or null when neither exists.
        if (properties != null)
          return properties;
        else
        {
          if (!string.IsNullOrEmpty(NodeSettings.SettingsKey))
          {
            SettingsEntry Settings = null;
            if (DocumentStore.CurrentSettings.DataSources.TryGetValue(
                NodeSettings.SettingsKey, out Settings))
            {
              return Settings.Properties;
            }
          }
          return null;
        }
      }
      set { properties = value; }
    }
    /// <summary>
    /// Through the interface, only the locally assigned properties are returned, without the store
    /// lookup.
    /// </summary>
    SettingsBase IContentNode.Properties
    {
      get
      {
        return properties;
      }
      set { properties = value; }
    }
    public NodeSettingsData NodeSettings
    {
      get
      {
        // Created on first access with a back-reference to this node.
        if (nodeSettings == null)
        {
          nodeSettings = new NodeSettingsData();
          nodeSettings.Document = this;
        }
        return nodeSettings;
      }
      set
      {
        // A new ResourceId becomes the page key of both the effective settings and the content.
        // This needs Content and resolvable EffectiveSettings.
        nodeSettings = value;
        if (value != null)
        {
          nodeSettings.Document = this;
          EffectiveSettings.PageKey = value.ResourceId;
          Content.PageKey = value.ResourceId;
        }
      }
    }
    /// <summary>
    /// Both delegates are installed by SyncText and SyncData and used by the Checksum accessors.
    /// </summary>
    public ChecksumFunc ChecksumProvider = null;
    public ChecksumAction ChecksumNotifier = null;
    private ContentDocument document = null;
    private ObservableCollection<NodeLink> notes = null;
    private string instanceId = null;
    private NodeKind nodeType = NodeKind.Unknown;
    private DocumentContent content = null;
    public List<DocumentContent> contentVariants = null;
    private CultureItem activeCulture = null;
    private string contentId = "";
    /// <summary>
    /// IsSynced per culture LCID, saved and restored by the ActiveCulture setter.
    /// </summary>
    private Dictionary<int, bool> syncedByLcid = new Dictionary<int, bool>();
    /// <summary>
    /// Translation availability per LCID. It is filled by the ActiveCulture setter, IsValidFor and
    /// GetContentForCulture, and backs HasId.
    /// </summary>
    public Dictionary<int, bool> ValidByLcid = new Dictionary<int, bool>();
    /// <summary>
    /// Once true, SetTextAndBuffer skips the dialog and simply pushes values to linked nodes.
    /// </summary>
    private bool propagationDecided = false;
    private WeakReference containerRef = null;
    private List<WeakReference> parentRefs = null;
    private WeakReference wrapRef = null;
    private WeakReference ownerRef = null;
    public PageDescriptor EffectiveSettingsCache = null;
    private ObservableCollection<ContentNode> linkedNodes = null;
    /// <summary>
    /// Raised while values are loaded programmatically, so property callbacks and setters don't
    /// write back into the content or flag it for saving.
    /// </summary>
    public bool IsUpdating = false;
    private SettingsBase properties = null;
    private NodeSettingsData nodeSettings = null;
    /// <summary>
    /// When set, the sync and culture methods localize through it instead of reading page
    /// resources.
    /// </summary>
    public CultureContext Localizer = null;

    /// <summary>
    /// Constructor method for ContentNode class
    /// </summary>
    public ContentNode()
    {
    }

    /// <summary>
    /// Runs the getter inline on the UI thread, or synchronously through Dispatcher.Invoke from any
    /// other thread.
    /// </summary>
    private T ReadOnUi<T>(Func<T> getter)
    {
      if (this.Dispatcher.CheckAccess())
        return getter();
      return this.Dispatcher.Invoke(getter);
    }

    private void WriteOnUi(Action setter)
    {
      if (this.Dispatcher.CheckAccess())
        setter();
      else
        this.Dispatcher.Invoke(setter);
    }

    /// <summary>
    /// Get properties for this node
    /// </summary>
    /// <param name="type">element type</param>
    /// <returns>SettingsBase.</returns>
    public SettingsBase GetPropertiesFor(Type type)
    {
      // DefaultSettings are returned as a fresh instance and not stored. Any other type ensures
      // Properties holds a ContainerSettings, replacing settings of another kind.
      if (type == typeof(DefaultSettings))
        return new DefaultSettings();
      else
      {
        if (this.Properties == null || !(this.Properties is ContainerSettings))
            this.Properties = new ContainerSettings();
        return this.Properties;
      }
    }

    /// <summary>
    /// Get properties for this node
    /// </summary>
    /// <param name="local">True if properties for this node were retrieved</param>
    /// <param name="from">If local is false, contains the node from which the properties were retrieved</param>
    /// <returns>SettingsBase.</returns>
    private SettingsBase GetProperties(out bool local, out NodeContainer from)
    {
      // Returns the node's own properties when present. Otherwise it asks the container, and
      // local=false tells the caller the result is inherited from the node named in 'from'.
      local = true;
      from = null;

      if (this.Properties != null)
        return this.Properties;
      else
      {
        local = false;
        bool dummy;
        return Container.GetProperties(out dummy, out from);
      }
    }

    /// <summary>
    /// Sets text and data to linked resources.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="data">The data.</param>
    private void SetTextAndBuffer(string text, byte[] data)
    {
      // On the first edit, a dialog lists the linked nodes and asks whether the change should be
      // separated from them.
      if (!propagationDecided)
      {
        ObservableCollection<DocumentPathModel> NodeCollection = new ObservableCollection<DocumentPathModel>();
        foreach (ContentNode Node in LinkedNodes)
        {
          NodeCollection.Add(new DocumentPathModel(Node));
        }

        ConfirmPropagationDialog Dialog = new ConfirmPropagationDialog();
        Dialog.Items = NodeCollection;
        Dialog.PageKey = EffectiveSettings.PageKey;

        if (NodeType == NodeKind.TextNode)
          Dialog.Message = string.Format(GarreLix.Documents.Properties.Resources.PropagateChangesPrompt,
            (Content as TextContent).Text);
        else
          Dialog.Message = string.Format(GarreLix.Documents.Properties.Resources.PropagateChangesPrompt, "[Binary Data]");
        Dialog.ShowDialog();
   
        // A closed dialog leaves Confirmed null and is handled like a refusal.
        if (Dialog.Confirmed.HasValue && Dialog.Confirmed.Value)
        {
          // Separate linked nodes
          List<ContentNode> Removed = new List<ContentNode>();
          // Nodes still attached are detached and unlinked from this node. Removal from this
          // node's own list waits until after the loop, because changing the collection during
          // foreach would throw.
          foreach (ContentNode Item in LinkedNodes)
          {
            if (!Item.IsDetached)
            {
              Item.IsDetached = true;
              Item.LinkedNodes.Remove(this);
              Removed.Add(Item);
            }
          }

          if (Removed.Count > 0)
          {
            foreach (ContentNode Item in Removed)
            {
              LinkedNodes.Remove(Item);
              Item.LinkedNodes.Remove(this);
            }

            // The remaining linked nodes get their ID cleared, are marked as decided, receive the
            // new value, and lose their links to the separated nodes.
            foreach (ContentNode ChildItem in LinkedNodes)
            {
              ChildItem.ContentId = "";
              ChildItem.propagationDecided = true;

              // Setting the child's dependency property fires its callback, so the child's own
              // setter stores and flags the value.
              if (NodeType == NodeKind.TextNode)
                ChildItem.SetValue(TextProperty, text);
              else
                ChildItem.SetValue(DataProperty, data);

              foreach (ContentNode Parent in Removed)
              {
                ChildItem.LinkedNodes.Remove(Parent);
                Parent.LinkedNodes.Remove(ChildItem);
              }
            }

            // This node's own ID is cleared too once any link was separated.
            ContentId = "";
          }
          else
          {
            // With no attached nodes to separate, the value is just pushed to each linked node.
            foreach (ContentNode ChildItem in LinkedNodes)
            {
              ChildItem.propagationDecided = true;

              if (NodeType == NodeKind.TextNode)
                ChildItem.SetValue(TextProperty, text);
              else
                ChildItem.SetValue(DataProperty, data);
            }
          }

          propagationDecided = true;
        }
        else // Do not separate linked nodes, simply change their values
        {
          // Refusal keeps the links and pushes the value, and the choice is remembered.
          propagationDecided = true;
          foreach (ContentNode ChildItem in LinkedNodes)
          {
            ChildItem.propagationDecided = true;

            if (NodeType == NodeKind.TextNode)
              ChildItem.SetValue(TextProperty, text);
            else
              ChildItem.SetValue(DataProperty, data);
          }
        }
      }
      else
      {
        // After a decision, later edits are pushed to the linked nodes without asking.
        foreach (ContentNode ChildItem in LinkedNodes)
        {
          if (NodeType == NodeKind.TextNode)
            ChildItem.SetValue(TextProperty, text);
          else
            ChildItem.SetValue(DataProperty, data);
        }
      }
    }

    /// <summary>
    /// Sets the container node.
    /// </summary>
    /// <param name="container">The container.</param>
    public void AttachToContainer(NodeContainer container)
    {
      Container = container;
      // Culture and lookup key are copied from the container's content, so Content must be set
      // first.
      Content.Lcid = container.Content.Lcid;
      Content.Culture = container.Content.Culture;
      Content.LookupKey = container.Content.LookupKey;

      // Text nodes share the container's encoder and decoder objects, while binary nodes get
      // clones. A null encoder or decoder stays null.
      if (NodeType == NodeKind.TextNode)
      {
        Content.Encoder = container.Content.Encoder;
        Content.Decoder = container.Content.Decoder;
      }
      else
      {
        Content.Encoder =
          container.Content.Encoder != null
          ? container.Content.Encoder.Clone() : null;
        Content.Decoder =
          container.Content.Decoder != null
          ? container.Content.Decoder.Clone() : null;
      }
    }
    
    /// <summary>
    /// Returns whether this instance is localized for the specified language.
    /// </summary>
    /// <param name="lcid">language culture identifier</param>
    /// <returns>Returns whether this instance is localized.</returns>
    public bool IsValidFor(int lcid)
    {
      // Without a Localizer, no culture counts as translated. Otherwise each LCID's answer is
      // looked up once and cached.
      if (Localizer == null)
        return false;
      else
      {
        if (!ValidByLcid.ContainsKey(lcid))
          ValidByLcid[lcid] = Localizer.HasTranslation(
            lcid, Content.PageKey, Content.ID);
        return ValidByLcid[lcid];
      }
    }

    /// <summary>
    /// Gets the content for localization the current content.
    /// </summary>
    /// <param name="lcid">language culture identifier</param>
    /// <returns>BinaryContent.</returns>
    public BinaryContent GetContentForCulture(int lcid)
    {
      // Only the active culture is served. Any other LCID gives null.
      if (lcid != ActiveCulture.CulInfo.LCID)
        return null;

      // The store's culture uses the main content, which is null here for a text node.
      if (lcid == DocumentStore.ActiveCulture.LCID)
      {
        return Content as BinaryContent;
      }
      else
      {
        // SingleOrDefault expects at most one variant per LCID. A missing variant is created by
        // copying metadata from the main content, with no data.
        BinaryContent local = ContentVariants.Where(d => d.Lcid == lcid).SingleOrDefault() as BinaryContent;
        if (local == null)
        {
          local = new BinaryContent();

          local.ID = Content.ID;
          local.Name = Content.Name;
          local.Lcid = lcid;
          local.LookupKey = Content.LookupKey;
          local.Encoder = Content.Encoder;
          local.Decoder = Content.Decoder;
          local.PageKey = Content.PageKey;
          local.Category = Content.Category;
          local.Comment = Content.Comment;
          local.Tags = Content.Tags;
          // The MIME type comes from the owning Document, so one must be assigned.
          local.MimeType = Document.MimeType;

          // The first time an LCID is seen, its translation availability is looked up, cached and
          // reflected in HasId.
          if (!ValidByLcid.ContainsKey(lcid))
          {
            ValidByLcid[local.Lcid] = Localizer.HasTranslation(
                local.Lcid, local.PageKey, local.ID);
            SetValue(HasIdProperty, ValidByLcid[local.Lcid]);
          }
          ContentVariants.Add(local);
        }
        return local;
      }
    }

    /// <summary>
    /// Creates and sets the dependency properties of the ContentNode object
    /// </summary>
    public void Refresh()
    {
      // Any kind other than TextNode is synced as binary data.
      if (NodeType == NodeKind.TextNode)
      {
        SyncText();
      }
      else
        SyncData();
    }

    /// <summary>
    /// Sets and synchronizes the dependency properties of the text ContentNode object
    /// </summary>
    private void SyncText()
    {
      // Already synced nodes and nodes without an ID are left as they are.
      if (IsSynced || !HasId)
        return;

      // IsUpdating keeps the Text and MimeType callbacks from writing back into the content or
      // marking it for saving.
      IsUpdating = true;

      // Set page
      Content.PageKey = EffectiveSettings.TextPage;

      // Set resolver delegates
      ChecksumProvider = DocumentStore.CachedDocumentIndex;
      ChecksumNotifier = DocumentStore.CachedStyleIndex;

      // Set Values
      if (Localizer != null)
      {
        // Localize TextProperty
        Localizer.LocalizeText(Content as TextContent);
        SetValue(TextProperty, (Content as TextContent).Text);
      }
      else
      {
        // Load from the page resources
        LocalizedResources Manager = DocumentStore.GetPageConverter(
          EffectiveSettings, true);
        // The converter's decoder and key are overridden only when the content defines either one.
        if (Content.LookupKey != null || Content.Decoder != null)
        {
          Manager.Decoder = Content.Decoder;
          Manager.Key = Content.LookupKey;
        }

        string Key;
        // The key follows the same naming rule as Content.Name in the ContentId setter. With file
        // resources off, ID "Intro" gives "RS_Intro".
        if (DocumentStore.UseFileResources)
          Key = DocumentStore.ResourceIdToGuid(ContentId);
        else
          Key = "RS_" + ContentId;
        SetValue(TextProperty, Manager.GetString(Key));
      }
    
      IsLoaded = false;

      // Set Dependency Properties
      SetValue(MimeTypeProperty, Content.MimeType);
      // Marking the node synced makes later Refresh calls return early until IsSynced is cleared.
      SetValue(IsSyncedProperty, true);
      SetValue(CreatedProperty, Content.CreationTime.ToLocalTime());
      SetValue(ModifiedProperty, Content.Modified.ToLocalTime());

      // Reset flags
      SetValue(NeedsSaveProperty, false);
      IsUpdating = false;
    }

    /// <summary>
    ///  Sets and synchronizes the dependency properties of the binary ContentNode object
    /// </summary>
    private void SyncData()
    {
      if (IsSynced || !HasId)
        return;

      // The local cast shadows the Content property for the rest of the method.
      BinaryContent Content = this.Content as BinaryContent;

      // As in SyncText, callbacks fired by the SetValue calls below see IsUpdating and leave the
      // content untouched.
      IsUpdating = true;

      // Set page
      Content.PageKey = EffectiveSettings.DataPage;

      // Set resolver delegates
      ChecksumProvider = DocumentStore.CachedDocumentIndex;
      ChecksumNotifier = DocumentStore.CachedStyleIndex;

      // Set Values
      if (Localizer != null)
      {
        // Localize DataProperty
        Localizer.LocalizeData(Content);
        SetValue(DataProperty, Content.Data);
      }
      else
      {
        // Load from the page resources
        LocalizedResources Manager = DocumentStore.GetPageConverter(
          EffectiveSettings, false);
        if (Content.LookupKey != null || Content.Decoder != null)
        {
          Manager.Decoder = Content.Decoder;
          Manager.Key = Content.LookupKey;
        }

        string Key;
        if (DocumentStore.UseFileResources)
          Key = DocumentStore.ResourceIdToGuid(ContentId);
        else
          Key = "RS_" + ContentId;

        SetValue(DataProperty, Manager.GetBuffer(Key));
      }

      IsLoaded = false;

      // Set Dependency Properties
      SetValue(MimeTypeProperty, Content.MimeType);
      SetValue(IsSyncedProperty, true);
      SetValue(ModifiedProperty, Content.Modified.ToLocalTime());

      // Reset flags
      SetValue(NeedsSaveProperty, false);
      IsUpdating = false;
    }

    /// <summary>
    /// Sets and localizes the node's content to the specified culture
    /// </summary>
    /// <param name="culture"></param>
    public void ChangeCulture(CultureInfo culture)
    {
      // Unlike the sync methods, this runs regardless of IsSynced and HasId. Content culture is
      // set first so the Localizer reads the new culture.
      IsUpdating = true;

      Content.Culture = culture.Name;
      Content.Lcid = culture.LCID;

      if (NodeType == NodeKind.TextNode)
      {
        if (Localizer != null)
        {
          Localizer.LocalizeText(Content as TextContent);
          SetValue(TextProperty, (Content as TextContent).Text);
        }
        else
        {
          LocalizedResources manager = DocumentStore.GetPageConverter(
            EffectiveSettings, true);
          if (Content.LookupKey != null || Content.Decoder != null)
          {
            manager.Decoder = Content.Decoder;
            manager.Key = Content.LookupKey;
          }

          string key;
          if (DocumentStore.UseFileResources)
            key = DocumentStore.ResourceIdToGuid(ContentId);
          else
            key = "RS_" + ContentId;
          // The page-resource path passes the culture explicitly instead of relying on
          // Content.Lcid.
          SetValue(TextProperty, manager.GetString(key, culture));
        }
      }
      else if (NodeType == NodeKind.BinaryNode)
      {
        if (Localizer != null)
        {
          Localizer.LocalizeData(Content);
          SetValue(DataProperty, (Content as BinaryContent).Data);
        }
        else
        {
          LocalizedResources manager = DocumentStore.GetPageConverter(
            EffectiveSettings, false);
          if (Content.LookupKey != null || Content.Decoder != null)
          {
            manager.Decoder = Content.Decoder;
            manager.Key = Content.LookupKey;
          }

          string key;
          if (DocumentStore.UseFileResources)
            key = DocumentStore.ResourceIdToGuid(ContentId);
          else
            key = "RS_" + ContentId;
          SetValue(DataProperty, manager.GetBuffer(key, culture));
        }

        // When the decoded view is active, DataText is refreshed from the newly loaded bytes
        // without re-encoding them.
        if (IsDecoded)
        {
          IsUpdating = true;
          if (Data == null)
            SetValue(DataTextProperty, null);
          else
            SetValue(DataTextProperty, Encoding.UTF8.GetString(Data));
          IsUpdating = false;
        }
      }

      // Cleared at the end so user edits are accepted again.
      IsUpdating = false;
    }
  }
}
