using System;
using System.Xml.Serialization;

using GarreLix.Resources.Encoders;

namespace GarreLix.Resources.Shared
{
    #region Content

    /// <summary>
    /// The base class of content
    /// </summary>
    [Serializable]
    public abstract class ContentBase
    {
        /// <summary>
        /// The group of the content
        /// </summary>
        public string Group;
        
        /// <summary>
        /// The content identifier
        /// </summary>
        public string ID;

        /// <summary>
        /// The version of the content
        /// </summary>
        public int Version;

        /// <summary>
        /// The similarity score
        /// </summary>
        public decimal Score;

        /// <summary>
        /// The attributes of the content
        /// </summary>
        public CategoryWeight[] Attributes;

        /// <summary>
        /// The note of the content
        /// </summary>
        public string Note;

        /// <summary>
        /// The MIME type
        /// </summary>
        public abstract string ContentType { get; set; }

        /// <summary>
        /// Creates the child instance.
        /// </summary>
        public abstract ContentBase CreateInstance();

        /// <summary>
        /// Sets the content of this instance by the one.
        /// </summary>
        public abstract void CopyFrom(ContentBase source);

        /// <summary>
        /// Decodes the content and removes the encoders and the key.
        /// </summary>
        public abstract void ResetEncoding();

        /// <summary>
        /// The encoder of the data
        /// </summary>
        [System.Xml.Serialization.SoapIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public virtual IChainedEncoder Encoder
        {
            set
            {
                // A null encoder is always accepted and never clears encodingName, so the
                // identifier stays fixed after the encoder is removed.
                if (value != null)
                {
                    // The first encoder or decoder assigned fixes encodingName; every later one
                    // must carry the same ID.
                    if (encodingName == null) encodingName = value.ID;
                    else if (encodingName != value.ID) throw new Exception("Encoder mismatch, the source encoding sequence is " + encodingName);
                }
                encoder = value;
            }
            get
            {
                return encoder;
            }
        }

        /// <summary>
        /// The decoder of the data
        /// </summary>
        [System.Xml.Serialization.SoapIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public IChainedEncoder Decoder
        {
            set
            {
                if (value != null)
                {
                    // The decoder shares one encodingName with the encoder, so an encoder and
                    // decoder with different IDs cannot both be set.
                    if (encodingName == null) encodingName = value.ID;
                    else if (encodingName != value.ID) throw new Exception("Encoder mismatch, the source encoding sequence is " + encodingName);
                }
                decoder = value;
            }
            get
            {
                return decoder;
            }
        }

        /// <summary>
        /// The source encoder identifier
        /// </summary>
        public string EncodingName
        {
            set
            {
                // A null or blank name skips the checks and can always be assigned, which clears
                // the recorded identifier.
                if (value != null && value.Trim() != "")
                {
                    // A non-blank name must match any encoder or decoder already attached;
                    // otherwise this throws before anything is stored.
                    if (decoder != null && decoder.ID != value) throw new Exception("Encoder mismatch, the source encoding sequence is assigned as " + decoder.ID);
                    if (encoder != null && encoder.ID != value) throw new Exception("Encoder mismatch, the source encoding sequence is assigned as " + encoder.ID);
                }
                encodingName = value;
            }
            get
            {
                return encodingName;
            }
        }

        /// <summary>
        /// The name of this object
        /// </summary>
        public string Name = null;

        /// <summary>
        /// The size of this object
        /// </summary>
        public long Length = -1L;

        /// <summary>
        /// The create time of this object
        /// </summary>
        public DateTime Created = DateTime.MinValue;

        /// <summary>
        /// The visit time of this object
        /// </summary>
        public DateTime Accessed = DateTime.MinValue;

        /// <summary>
        /// The modify time of this object
        /// </summary>
        public DateTime LastModified = DateTime.MinValue;

        /// <summary>
        /// The previous modify time of this object
        /// </summary>
        public DateTime PreviousModified = DateTime.MinValue;

        /// <summary>
        /// The key for encoding and decoding
        /// </summary>
        [XmlIgnore]
        [System.Xml.Serialization.SoapIgnore]
        public CipherKey Key = null;

        private IChainedEncoder encoder = null;
        private IChainedEncoder decoder = null;
        private string encodingName = null;

        /// <summary>
        /// The linked account
        /// </summary>
        public UserAccount Link = null;

        /// <summary>
        /// The start of the sectors
        /// </summary>
        public long StartOffset = -1L;

        /// <summary>
        /// The end of the sectors
        /// </summary>
        public long EndOffset = -1L;

        private bool isDirty = false;

        /// <summary>
        /// Is the content type changed ...
        /// </summary>
        public bool IsChanged = false;

        /// <summary>
        /// Is this object enabled.
        /// </summary>
        public bool Enabled = true;

        /// <summary>
        /// The kind of the content
        /// </summary>
        public ContentKind Status = ContentKind.None;

        /// <summary>
        /// Remove all files and data in this content.
        /// </summary>
        public bool Delete = true;

        private bool update = true;

        /// <summary>
        /// Is this object locked
        /// </summary>
        public bool IsLocked = false;

        /// <summary>
        /// The priority of the content
        /// </summary>
        public int Priority = 0;

        /// <summary>
        /// Is this object hidden
        /// </summary>
        public bool IsHidden = false;

        /// <summary>
        /// The comment of the content
        /// </summary>
        public string Comment = "";

        /// <summary>
        /// The access flags of the content
        /// </summary>
        public AccessFlags Kind = AccessFlags.None;

        /// <summary>
        /// Creates the content with the current time.
        /// </summary>
        public ContentBase()
        {
            // Both times are set in UTC; LastModified stays at MinValue until the content is first
            // marked dirty.
            Created = DateTime.UtcNow;
            Accessed = DateTime.UtcNow;
        }

        #region Dirty
        /// <summary>
        /// Sets the dirty mark
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                isDirty = value;

                // Only setting the flag to true moves the timestamps. Setting true again shifts
                // PreviousModified again, and setting false leaves both timestamps unchanged.
                if (isDirty)
                {
                    PreviousModified = LastModified;
                    LastModified = DateTime.UtcNow;
                }
            }
        }
        #endregion

        /// <summary>
        /// If to be update ...
        /// </summary>
        public bool Update
        {
            get
            {
                // A disabled item never reports that it needs an update, whatever the stored flag
                // says.
                if (!Enabled) return false;
                else return update;
            }
            set
            {
                update = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content is read only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return ReadOnly;
            }
            set
            {
                ReadOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content is read only.
        /// </summary>
        protected virtual bool ReadOnly
        {
            // The base class is always writable and ignores assignments; only subclasses that
            // override ReadOnly keep the value.
            get
            {
                return false;
            }
            set
            {
            }
        }

        #region Misc

        /// <summary>
        /// The clone method of this object without the content
        /// </summary>
        public virtual ContentBase Clone()
        {
            return Clone(false);
        }

        /// <summary>
        /// Copies the properties of this instance to the target one.
        /// </summary>
        public virtual void CopyTo(ContentBase target)
        {
            target.ID = ID;

            target.Name = Name;
            target.Version = Version;
            target.StartOffset = StartOffset;
            target.EndOffset = EndOffset;

            target.Comment = Comment;

            target.Length = Length;
            target.Score = Score;
            target.Attributes = Attributes;
            target.Enabled = Enabled;
            target.Delete = Delete;

            target.Link = Link;
            // Copying a true dirty flag runs the IsDirty setter on the target, which stamps the
            // target's modify times; the LastModified copy below then overwrites the new time.
            target.IsDirty = IsDirty;

            // Copies the effective value, so a disabled source gives the target a false update
            // flag.
            target.Update = Update;
            target.Kind = Kind;

            target.IsLocked = IsLocked;
            target.Group = Group;

            target.ContentType = ContentType;
            target.Priority = Priority;
            target.IsHidden = IsHidden;

            // The note is always cleared on the copy and never carried over.
            target.Note = "";

            target.Created = Created;
            target.Accessed = Accessed;
            target.LastModified = LastModified;

            target.encodingName = encodingName;
            // The encoder and decoder are shared by reference and written straight to the fields,
            // which skips the ID checks in their setters.
            target.encoder = encoder;
            target.decoder = decoder;
        }

        /// <summary>
        /// Resets the modify time to the previous modify time.
        /// </summary>
        public void RestoreModified()
        {
            LastModified = PreviousModified;
        }

        /// <summary>
        /// The clone method of this object without the content
        /// </summary>
        public virtual ContentBase Clone(bool resetVersion)
        {
            // Clone copies only properties; the text itself is not carried over unless CopyFrom is
            // called.
            ContentBase result = CreateInstance();

            CopyTo(result);

            if (resetVersion) result.Version = 0;

            return result;
        }
        #endregion
    }

    #endregion

    #region Text Content

    /// <summary>
    /// The class of text content.
    /// </summary>
    [Serializable]
    public partial class TextItem : ContentBase
    {
        #region Text
        /// <summary>
        /// The encoder of the data
        /// </summary>
        [XmlIgnore]
        [System.Xml.Serialization.SoapIgnore]
        public override IChainedEncoder Encoder
        {
            get
            {
                return base.Encoder;
            }
            set
            {
                // Existing plain text is encoded only when the first encoder is attached.
                // Replacing one encoder with another leaves the stored text as it is.
                if (value != null && Encoder == null && !string.IsNullOrEmpty(text))
                {
                    string buffer;

                    // On failure the stored text is replaced with a fixed marker string, and the
                    // original plain text is lost.
                    if (value.Encode(Key, text, out buffer)) text = buffer;
                    else text = "Text encoding failed ... ";
                }

                base.Encoder = value;
            }
        }


        /// <summary>
        /// Get the stored content.
        /// </summary>
        [XmlIgnore]
        [System.Xml.Serialization.SoapIgnore]
        public string RawText
        {
            get
            {
                // Every read, including the ones made inside Text, updates the access time.
                Accessed = DateTime.UtcNow;

                return text;
            }
            set
            {
                // Compares character by character, so the item is marked dirty only when the value
                // really changes, or when exactly one of the two sides is null.
                if (text != null && value != null)
                {
                    if (text.Length != value.Length) IsDirty = true;
                    else
                    {
                        for (int i = 0; i < text.Length; i++)
                        {
                            if (text[i] != value[i])
                            {
                                IsDirty = true;
                                break;
                            }
                        }
                    }
                }
                else if (text != null || value != null)
                    IsDirty = true;

                // A value is stored only when the item is dirty. Once the flag is set by any
                // change, every later assignment is stored, even when it is equal to the current
                // text.
                if (IsDirty)
                    text = value;
            }
        }

        /// <summary>
        /// The real content
        /// </summary>
        [System.Xml.Serialization.SoapIgnore]
        [XmlIgnore]
        public string Text
        {
            get
            {
                // With no decoder, or with empty stored text, the stored text is returned as it
                // is.
                if (Decoder == null || string.IsNullOrEmpty(RawText))
                    return RawText;

                else
                {
                    string res;

                    // If decoding fails, the encoded text is returned instead of raising an error.
                    if (Decoder.Decode(Key, RawText, out res)) return res;
                    else return RawText;
                }
            }
            set
            {
                // An empty or null value is always stored without encoding.
                if (Encoder == null || string.IsNullOrEmpty(value))
                    RawText = value;

                else
                {
                    string res;

                    if (Encoder.Encode(Key, value, out res)) RawText = res;
                    else RawText = "Text encoding failed ... ";
                }
            }
        }
        #endregion

        /// <summary>
        /// The MIME type
        /// </summary>
        public override string ContentType
        {
            get
            {
                return contentType;
            }
            set
            {
                if (contentType != value)
                {
                    contentType = value;
                    // Only a real change of the value sets IsChanged; assigning the same type
                    // again has no effect.
                    IsChanged = true;
                }
            }
        }
        private string contentType = "text/plain";

        /// <summary>
        /// Creates the child instance.
        /// </summary>
        public override ContentBase CreateInstance()
        {
            return new TextItem();
        }
        /// <summary>
        /// Sets the content (text content).
        /// </summary>
        public void SetText(string value)
        {
            // Writes the field directly, bypassing the dirty tracking and the encoder.
            text = value;
        }

        /// <summary>
        /// Sets the content of this instance by the one.
        /// </summary>
        public override void CopyFrom(ContentBase source)
        {
            // The source must be a TextItem; any other type makes the cast give null and the read
            // throws.
            text = (source as TextItem).RawText;
        }

        /// <summary>
        /// Decodes the content and removes the encoders and the key.
        /// </summary>
        public override void ResetEncoding()
        {
            if (Decoder != null)
            {
                // The decoded text is stored before the encoder is removed, so clearing the
                // encoder cannot trigger a new encoding.
                text = Text;
                // Clearing the encoder and decoder leaves encodingName set, so a later encoder
                // must still carry the same ID.
                Encoder = null;
                Decoder = null;
                Key = null;
            }
        }

        /// <summary>
        /// The text content
        /// </summary>
        public string text = "";
    }
    #endregion

    #region Scored Text Content

    /// <summary>
    /// The abstract class of scored content.
    /// </summary>
    [Serializable]
    public abstract class ScoredItem : ContentBase, System.IComparable
    {
        #region Comparable
        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <param name="value">An object to compare with this instance.</param>
        public int CompareTo(object value)
        {
            // The argument must be a ScoredTextItem; any other type makes item null and the
            // comparison throws.
            ScoredTextItem item = value as ScoredTextItem;

            // Orders items by descending score: a higher score sorts first.
            if (item.Score > Score) return 1;
            else if (item.Score < Score) return -1;
            else return 0;
        }
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether the content is read only.
        /// </summary>
        protected override bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                readOnly = value;
            }
        }
        private bool readOnly = false;
    }

    /// <summary>
    /// The class of scored text content.
    /// </summary>
    [Serializable]
    public class ScoredTextItem : ScoredItem
    {
        #region Text
        /// <summary>
        /// The encoder of the data
        /// </summary>
        [XmlIgnore]
        [System.Xml.Serialization.SoapIgnore]
        public override IChainedEncoder Encoder
        {
            get
            {
                return base.Encoder;
            }
            set
            {
                // Existing plain text is encoded only when the first encoder is attached.
                // Replacing one encoder with another leaves the stored text as it is.
                if (value != null && Encoder == null && !string.IsNullOrEmpty(text))
                {
                    string buffer;

                    // On failure the stored text is replaced with a fixed marker string, and the
                    // original plain text is lost.
                    if (value.Encode(Key, text, out buffer)) text = buffer;
                    else text = "Text encoding failed ... ";
                }

                base.Encoder = value;
            }
        }

        /// <summary>
        /// Get the stored content.
        /// </summary>
        [XmlIgnore]
        [System.Xml.Serialization.SoapIgnore]
        public string RawText
        {
            get
            {
                Accessed = DateTime.UtcNow;

                return text;
            }
            set
            {
                // Compares character by character, so the item is marked dirty only when the value
                // really changes, or when exactly one of the two sides is null.
                if (text != null && value != null)
                {
                    if (text.Length != value.Length) IsDirty = true;
                    else
                    {
                        for (int i = 0; i < text.Length; i++)
                        {
                            if (text[i] != value[i])
                            {
                                IsDirty = true;
                                break;
                            }
                        }
                    }
                }
                else if (text != null || value != null)
                    IsDirty = true;

                // A value is stored only when the item is dirty. Once the flag is set, every later
                // assignment is stored.
                if (IsDirty)
                    text = value;
            }
        }

        /// <summary>
        /// The real content
        /// </summary>
        [XmlIgnore]
        [System.Xml.Serialization.SoapIgnore]
        public string Text
        {
            get
            {
                if (Decoder == null || string.IsNullOrEmpty(RawText))
                    return RawText;
                else
                {
                    string res;

                    // If decoding fails, the encoded text is returned instead of raising an error.
                    if (Decoder.Decode(Key, RawText, out res))
                        return res;
                    else return RawText;
                }
            }
            set
            {
                // An empty or null value is always stored without encoding.
                if (Encoder == null || string.IsNullOrEmpty(value))
                    RawText = value;

                else
                {
                    string res;

                    if (Encoder.Encode(Key, value, out res)) RawText = res;
                    else RawText = "Text encoding failed ... ";
                }
            }
        }
        #endregion

        /// <summary>
        /// The MIME type
        /// </summary>
        public override string ContentType
        {
            get
            {
                return contentType;
            }
            set
            {
                // Unlike TextItem, this setter never sets IsChanged.
                contentType = value;
            }
        }
        private string contentType = "text/plain";

        /// <summary>
        /// Sets the content (text content).
        /// </summary>
        public void SetText(string value)
        {
            text = value;
        }

        /// <summary>
        /// Creates the child instance.
        /// </summary>
        public override ContentBase CreateInstance()
        {
            return new ScoredTextItem();
        }

        /// <summary>
        /// Sets the content of this instance by the one.
        /// </summary>
        public override void CopyFrom(ContentBase source)
        {
            // The source must be a ScoredTextItem or a TextItem; any other type makes the cast give
            // null and the read throws.
            ScoredTextItem item = source as ScoredTextItem;
            text = item != null ? item.RawText : (source as TextItem).RawText;
        }

        /// <summary>
        /// Decodes the content and removes the encoders and the key.
        /// </summary>
        public override void ResetEncoding()
        {
            if (Decoder != null)
            {
                // The decoded text is stored before the encoder is removed, so clearing the
                // encoder cannot trigger a new encoding.
                text = Text;
                Encoder = null;
                Decoder = null;
                Key = null;
            }
        }

        /// <summary>
        /// The text content
        /// </summary>
        public string text = "";
    }

    /// <summary>
    /// The set of text content objects
    /// </summary>
    [Serializable]
    public class TextItemSet : TextItem, System.IComparable
    {
        /// <summary>
        /// The items within the set
        /// </summary>
        public ScoredTextItem[] Items
        {
            get
            {
                // A collapsed set always reports no items, even when the field still holds items.
                if (IsCollapsed) return new ScoredTextItem[0];
                return items;
            }
            set
            {
                // Assignments made while the set is collapsed are ignored, not stored.
                if (!IsCollapsed)
                {
                    items = value;
                }
            }
        }

        #region Comparable

        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <param name="value">An object to compare with this instance.</param>
        public int CompareTo(object value)
        {
            TextItemSet source = value as TextItemSet;

            // Collapsed sets sort before expanded ones; after that, sets are ordered by ID, then
            // by version, then by text.
            if (source == null) return -1;
            else if (IsCollapsed && !source.IsCollapsed) return -1;
            else if (!IsCollapsed && source.IsCollapsed) return 1;
            else if (ID == source.ID)
            {
                if (Version != source.Version)
                    return Version - source.Version;
                else return string.Compare(Text, source.Text);
            }
            else return string.Compare(ID, source.ID);
        }
        #endregion

        /// <summary>
        /// Determines the changed items of this set and returns the set instance.
        /// </summary>
        /// <param name="Changed">The object as the "Changed" set, returns null if no item is changed</param>
        /// <returns>
        /// 	<c>true</c> if the <paramref name="Changed"/> set is not null; otherwise, <c>false</c>.
        /// </returns>
        public bool TryGetChanged(out TextItemSet Changed)
        {
            // When the set itself is dirty, it is returned as a whole.
            if (IsDirty)
            {
                Changed = this;
                return true;
            }
            else if (Items != null)
            {
                // When the set is collapsed, Items is empty, so changed items inside a collapsed
                // set are never reported.
                foreach (ScoredTextItem item in Items)
                {
                    if (item.IsDirty)
                    {
                        // Only the first dirty item is reported: a new set is built from it and
                        // returned at once, and later dirty items are not examined.
                        Changed = new TextItemSet();
                        Changed.ID = ID;
                        Changed.Version = Version;
                        Changed.Group = Group;

                        Changed.Enabled = true;
                        // Marking the new set dirty before its text is assigned means the Text
                        // assignment is always stored.
                        Changed.IsDirty = true;

                        Changed.EndOffset = EndOffset;
                        Changed.StartOffset = StartOffset;

                        Changed.IsCollapsed = false;

                        Changed.ContentType = item.ContentType;
                        // The item's decoded text is assigned to a new set with no encoder, so it
                        // is stored as plain text.
                        Changed.Text = item.Text;

                        Changed.Note = item.Note;

                        return true;
                    }
                }
            }

            Changed = null;
            return false;
        }

        /// <summary>
        /// Indicates if objects within this container like one single object, not a group.
        /// </summary>
        public bool IsCollapsed = false;

        /// <summary>
        /// The items within the set
        /// </summary>
        public ScoredTextItem[] items = null;
    }
    #endregion 
}
