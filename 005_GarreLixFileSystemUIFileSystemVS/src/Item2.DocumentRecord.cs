namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// The mail item's record as a document entity hands it on (IDocumentEntity.Record): the FileRecord30
    /// row that Item2.Record holds.
    /// </summary>
    public partial class Item2
    {
        GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase IDocumentEntity.Record { get { return Record; } }
    }
}
