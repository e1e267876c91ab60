/*
 * Keeps an XML configuration document and note XML nodes in step with in-memory entities.
 * ApplicationXmlSync marks link and rule previews as handled. When a property of an application
 * entry changes, it finds that application's element by id in DataContext.ConfigDocument, writes
 * the new value into an attribute or into the text of the file_extensions elements, and raises
 * DataProviderStore.SettingsDirty2 only when something actually differs. RelatedItemsSync marks
 * related-record additions as handled. NoteXmlMapper copies a note's attributes and its first
 * CDATA child between an XML node and three note types in both directions, stamping a UTC
 * lastmodified time on each write.
 */
using System;
using System.Data.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Xml;
using System.ComponentModel.Composition;
using System.Linq;
using System.Globalization;

namespace GarreLix.FileSystem.VShell.DataProviders
{
  /// <summary>
  /// Data provider for application entries whose persistent form is an application element in the
  /// shared configuration XML.
  /// </summary>
  public class ApplicationXmlSync : GarreLix.FileSystem.Data.FileSystemVShellDB.DataProviderBase2
  {
    
    /// <summary>
    /// Each Preview override here sets result to Handled and leaves entities and changes untouched,
    /// so these link and rule edits pass through without any XML being written.
    /// </summary>
    public override void PreviewAddNoteLink(Data.FileSystemVShellDB.AppEntry entity, System.Data.Linq.EntitySet<Data.FileSystemVShellDB.FileRecord2> entities , List<Data.FileSystemVShellDB.FileRecord2> changes, ref Data.FileSystemVShellDB.HandlingResult result)
    {
      result = Data.FileSystemVShellDB.HandlingResult.Handled;
    }

    
    public override void PreviewRemoveNoteLink(Data.FileSystemVShellDB.AppEntry entity, ref System.Data.Linq.EntitySet<Data.FileSystemVShellDB.FileRecord2> entities , List<Data.FileSystemVShellDB.FileRecord2> changes, ref Data.FileSystemVShellDB.HandlingResult result)
    {
      result = Data.FileSystemVShellDB.HandlingResult.Handled;
    }

    
    public override void PreviewAddNoteTagLink(Data.FileSystemVShellDB.AppEntry entity, System.Data.Linq.EntitySet<Data.FileSystemVShellDB.NoteTagLink> entities , List<Data.FileSystemVShellDB.NoteTagLink> changes, ref Data.FileSystemVShellDB.HandlingResult result)
    {
      result = Data.FileSystemVShellDB.HandlingResult.Handled;
    }

    
    public override void PreviewRemoveNoteTagLink(Data.FileSystemVShellDB.AppEntry entity, ref System.Data.Linq.EntitySet<Data.FileSystemVShellDB.NoteTagLink> entities , List<Data.FileSystemVShellDB.NoteTagLink> changes, ref Data.FileSystemVShellDB.HandlingResult result)
    {
      result = Data.FileSystemVShellDB.HandlingResult.Handled;
    }

    
    public override void PreviewAddFileExtensionRule(Data.FileSystemVShellDB.AppEntry entity, System.Data.Linq.EntitySet<Data.FileSystemVShellDB.FileExtensionRule> entities , List<Data.FileSystemVShellDB.FileExtensionRule> changes, ref Data.FileSystemVShellDB.HandlingResult result)
    {
      result = Data.FileSystemVShellDB.HandlingResult.Handled;
    }

    
    public override void PreviewRemoveFileExtensionRule(Data.FileSystemVShellDB.AppEntry entity, ref System.Data.Linq.EntitySet<Data.FileSystemVShellDB.FileExtensionRule> entities , List<Data.FileSystemVShellDB.FileExtensionRule> changes, ref Data.FileSystemVShellDB.HandlingResult result)
    {
      result = Data.FileSystemVShellDB.HandlingResult.Handled;
    }
    
    /// <summary>
    /// Property-change handler for an application entry; it copies the changed property named in
    /// e.PropertyName into the matching XML and ignores property names outside the switch.
    /// </summary>
    public void HandleEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      Data.FileSystemVShellDB.AppEntry entry = sender as Data.FileSystemVShellDB.AppEntry;
      // Returning early while the entity is initializing keeps values assigned during setup from
      // being written back and from marking the settings dirty.
      if ( ((Data.FileSystemVShellDB.ScriptibleEntity) entry).IsInitializing)
        return;
      string propertyName = e.PropertyName;

      XmlNode dataNode;
      string[] appExtensions;
      XmlNodeList listNode;
      string s;
      int k;
      switch (propertyName)
      {
        case "_247287060": // Name
          // The XPath is built by inserting the entry's ID into an id attribute predicate, so it
          // selects the application element with that id under data_proc_applications.
          dataNode = DataContext.ConfigDocument.DocumentElement.SelectSingleNode("data_proc_applications/application[@id='" + ((Data.FileSystemVShellDB.ApplicationInfo) entry).ID + "']");
          // The value is compared before it is written, so SettingsDirty2 is raised only on a real
          // change; assigning the name the element already holds leaves both the XML and the flag
          // unchanged.
          if ( ((Data.FileSystemVShellDB.ApplicationInfo) entry)._247287060 != dataNode.Attributes["name"].Value)
          {
            dataNode.Attributes["name"].Value = ((Data.FileSystemVShellDB.ApplicationInfo) entry)._247287060;
            DataProviderStore.SettingsDirty2 = true;
          }
          break;
        case "__1507389540": // Version 
          // The version and edition cases follow the same pattern as the name case: look the
          // element up by id, compare, then write the attribute and set the dirty flag.
          dataNode = DataContext.ConfigDocument.DocumentElement.SelectSingleNode("data_proc_applications/application[@id='" + ((Data.FileSystemVShellDB.ApplicationInfo) entry).ID + "']");
          if (((Data.FileSystemVShellDB.ApplicationInfo)entry).__1507389540 != dataNode.Attributes["version"].Value)
          {
            dataNode.Attributes["version"].Value = ((Data.FileSystemVShellDB.ApplicationInfo) entry).__1507389540;
            DataProviderStore.SettingsDirty2 = true;
          }
          break;
        case "_611387507":  // Edition
          dataNode = DataContext.ConfigDocument.DocumentElement.SelectSingleNode("data_proc_applications/application[@id='" + ((Data.FileSystemVShellDB.ApplicationInfo) entry).ID + "']");
          if (((Data.FileSystemVShellDB.ApplicationInfo)entry)._611387507 != dataNode.Attributes["edition"].Value)
          {
            dataNode.Attributes["edition"].Value = ((Data.FileSystemVShellDB.ApplicationInfo) entry)._611387507;
            DataProviderStore.SettingsDirty2 = true;
          }
          break;
        case "_421478588":  // FileExtensions
          // The value is split on '|' and read by position: part 0 goes to the "default" element,
          // part 1 to "audio", and part 2 to "video". For "x|y|z", those elements receive x, y and
          // z.
          appExtensions = ((Data.FileSystemVShellDB.ApplicationInfo) entry)._421478588.Split('|');
          // SelectNodes returns every file_extensions child of the application, and each one is
          // matched to a part by its type attribute.
          listNode = DataContext.ConfigDocument.DocumentElement.SelectNodes("data_proc_applications/application[@id='" + ((Data.FileSystemVShellDB.ApplicationInfo) entry).ID + "']/file_extensions");
          foreach (XmlNode node in listNode)
          {
            s = node.Attributes["type"].Value;
            k = -1;
            // The type attribute is mapped to an index into appExtensions.
            if (s == "default")
              k = 0;
            else if (s == "audio")
              k = 1;
            else if (s == "video")
              k = 2;
            // The node text is trimmed before the comparison and the part is trimmed before it is
            // stored. Node text " x " against part "x" therefore counts as equal and nothing is
            // written.
            if (node.InnerText.Trim() != appExtensions[k])
            {
              node.InnerText = appExtensions[k].Trim();
              DataProviderStore.SettingsDirty2 = true;
            }
          }
          break;
        case "_795657202": // ContentTypes
          dataNode = DataContext.ConfigDocument.DocumentElement.SelectSingleNode("data_proc_applications/application[@id='" + ((Data.FileSystemVShellDB.ApplicationInfo) entry).ID + "']");
          break;
      }
    }
  }

  /// <summary>
  /// Provider for related records; like the previews above, it only reports additions as handled.
  /// </summary>
  public class RelatedItemsSync: Data.FileSystemVShellDB.RelatedItemsProviderBase 
  {
    
    public override void PreviewAddRelatedRecord(Data.FileSystemVShellDB.IRole entity, System.Data.Linq.EntitySet<Data.FileSystemVShellDB.RefItem> entities , List<Data.FileSystemVShellDB.RefItem> changes, ref Data.FileSystemVShellDB.HandlingResult result)
    {
      result = Data.FileSystemVShellDB.HandlingResult.Handled;
    }
  }
    
  /// <summary>
  /// Static helpers that map note XML nodes to note objects and back, with one overload pair for
  /// each of NoteItem, NoteDataItem and ChecklistNoteBase.
  /// </summary>
  public static class NoteXmlMapper
  {
    /// <summary>
    /// The id, notetitle and createtime attributes must be present, because their Value is read
    /// directly. createtime is parsed with DateTime.Parse, converted to UTC and passed through
    /// DataContext.NormalizeUtcTime. If lastmodified is missing, LastModified keeps its prior
    /// value. If authorId is missing, the note is attributed to DataContext.CurrentAccountId. Only
    /// the first CDATA child supplies Content; without one, Content is left as it was.
    /// </summary>
    public static void ReadNoteFromXml(System.Xml.XmlNode data, Data.FileSystemVShellDB.NoteItem note)
    {
      note.ID = data.Attributes["id"].Value;
      note.Title = data.Attributes["notetitle"].Value;
      note.CreatedTime = DataContext.NormalizeUtcTime(DateTime.Parse(data.Attributes["createtime"].Value).ToUniversalTime());

      if (data.Attributes["lastmodified"] != null)
        note.LastModified =
          DataContext.NormalizeUtcTime(DateTime.Parse(data.Attributes["lastmodified"].Value).ToUniversalTime());

      if (data.Attributes["authorId"] != null)
        note.AuthorID = data.Attributes["authorId"].Value;
      else
        note.AuthorID = DataContext.CurrentAccountId;

      foreach (System.Xml.XmlNode node in data.ChildNodes)
      {
        if (node.NodeType == System.Xml.XmlNodeType.CDATA)
        {
          note.Content = (node as System.Xml.XmlCDataSection).Value;
          break;
        }
      }

      return;
    }

    /// <summary>
    /// Same attribute and CDATA mapping as the NoteItem overload, applied to a NoteDataItem.
    /// </summary>
    public static void ReadNoteFromXml(System.Xml.XmlNode data, Data.FileSystemVShellDB.NoteDataItem note)
    {
      note.ID = data.Attributes["id"].Value;
      note.Title = data.Attributes["notetitle"].Value;
      note.CreatedTime = DataContext.NormalizeUtcTime(DateTime.Parse(data.Attributes["createtime"].Value).ToUniversalTime());

      if (data.Attributes["lastmodified"] != null)
        note.LastModified =
          DataContext.NormalizeUtcTime(DateTime.Parse(data.Attributes["lastmodified"].Value).ToUniversalTime());

      if (data.Attributes["authorId"] != null)
        note.AuthorID = data.Attributes["authorId"].Value;
      else
        note.AuthorID = DataContext.CurrentAccountId;

      foreach (System.Xml.XmlNode node in data.ChildNodes)
      {
        if (node.NodeType == System.Xml.XmlNodeType.CDATA)
        {
          note.Content = (node as System.Xml.XmlCDataSection).Value;
          break;
        }
      }

      return;
    }

    /// <summary>
    /// Same attribute and CDATA mapping as the NoteItem overload, applied to a ChecklistNoteBase.
    /// </summary>
    public static void ReadNoteFromXml(System.Xml.XmlNode data, Data.FileSystemVShellDB.ChecklistNoteBase note)
    {
      note.ID = data.Attributes["id"].Value;
      note.Title = data.Attributes["notetitle"].Value;
      note.CreatedTime = DataContext.NormalizeUtcTime(DateTime.Parse(data.Attributes["createtime"].Value).ToUniversalTime());

      if (data.Attributes["lastmodified"] != null)
        note.LastModified =
          DataContext.NormalizeUtcTime(DateTime.Parse(data.Attributes["lastmodified"].Value).ToUniversalTime());

      if (data.Attributes["authorId"] != null)
        note.AuthorID = data.Attributes["authorId"].Value;
      else
        note.AuthorID = DataContext.CurrentAccountId;

      foreach (System.Xml.XmlNode node in data.ChildNodes)
      {
        if (node.NodeType == System.Xml.XmlNodeType.CDATA)
        {
          note.Content = (node as System.Xml.XmlCDataSection).Value;
          break;
        }
      }

      return;
    }

    /// <summary>
    /// The output has millisecond precision and uses the invariant culture. No conversion happens
    /// here, so callers must pass a time that is already UTC for the "+00:00" suffix to be true.
    /// </summary>
    static string FormatUtcTime(System.DateTime time)
    {
      // if no identifier is added to indicate UTC time, Windows client will
      // interpret the time information as local time.
      string s = time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
      return s + "+00:00";
    }

    /// <summary>
    /// The XML node comes from LinkNodeExtensions.GetNode. If no node is found, lastModified stays
    /// DateTime.MinValue, which lets the caller tell that nothing was written. Otherwise
    /// lastModified returns the same time that was stored in the XML, so the caller can set it on
    /// the note to match.
    /// </summary>
    public static void WriteNoteToXml(Data.FileSystemVShellDB.NoteItem note, out System.DateTime lastModified)
    {
      lastModified = System.DateTime.MinValue;

      XmlNode node = LinkNodeExtensions.GetNode(note);
      if (node == null) return;

      // The current time is taken in UTC and normalized the same way the read path normalizes
      // parsed times, so a written time read back through ReadNoteFromXml passes through the same
      // normalization.
      lastModified = DataContext.NormalizeUtcTime(DateTime.UtcNow).ToUniversalTime();

      // lastmodified is created on first write because older nodes may lack it; notetitle is
      // assumed to exist already.
      if (node.Attributes["lastmodified"] == null)
      {
        XmlAttribute attr = node.OwnerDocument.CreateAttribute("lastmodified");
        node.Attributes.Append(attr);
      }

      node.Attributes["lastmodified"].Value = FormatUtcTime(lastModified);
      node.Attributes["notetitle"].Value = note.Title;

      // Content replaces only the first CDATA child; a node with no CDATA child keeps its body
      // unchanged while its title and time are still updated.
      foreach (XmlNode n in node.ChildNodes)
      {
        if (n.NodeType == XmlNodeType.CDATA)
        {
          (n as XmlCDataSection).Value = note.Content;
          break;
        }
      }

      return;
    }

    /// <summary>
    /// Identical to the NoteItem writer except that the node is looked up through
    /// FileNodeExtensions.GetNode.
    /// </summary>
    public static void WriteNoteToXml(Data.FileSystemVShellDB.NoteDataItem note, out System.DateTime lastModified)
    {
      lastModified = System.DateTime.MinValue;

      XmlNode node = FileNodeExtensions.GetNode(note);
      if (node == null) return;

      lastModified = DataContext.NormalizeUtcTime(DateTime.UtcNow).ToUniversalTime();

      if (node.Attributes["lastmodified"] == null)
      {
        XmlAttribute attr = node.OwnerDocument.CreateAttribute("lastmodified");
        node.Attributes.Append(attr);
      }

      node.Attributes["lastmodified"].Value = FormatUtcTime(lastModified);
      node.Attributes["notetitle"].Value = note.Title;

      foreach (XmlNode n in node.ChildNodes)
      {
        if (n.NodeType == XmlNodeType.CDATA)
        {
          (n as XmlCDataSection).Value = note.Content;
          break;
        }
      }

      return;
    }

    /// <summary>
    /// Identical to the NoteItem writer except that the node is looked up through
    /// FolderNodeExtensions.GetNode.
    /// </summary>
    public static void WriteNoteToXml(Data.FileSystemVShellDB.ChecklistNoteBase note, out System.DateTime lastModified)
    {
      lastModified = System.DateTime.MinValue;

      XmlNode node = FolderNodeExtensions.GetNode(note);
      if (node == null) return;

      lastModified = DataContext.NormalizeUtcTime(DateTime.UtcNow).ToUniversalTime();

      if (node.Attributes["lastmodified"] == null)
      {
        XmlAttribute attr = node.OwnerDocument.CreateAttribute("lastmodified");
        node.Attributes.Append(attr);
      }

      node.Attributes["lastmodified"].Value = FormatUtcTime(lastModified);
      node.Attributes["notetitle"].Value = note.Title;

      foreach (XmlNode n in node.ChildNodes)
      {
        if (n.NodeType == XmlNodeType.CDATA)
        {
          (n as XmlCDataSection).Value = note.Content;
          break;
        }
      }

      return;
    }
  }
}
