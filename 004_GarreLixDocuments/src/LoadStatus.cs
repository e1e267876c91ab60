namespace GarreLix.Documents
{
    /// <summary>
    /// State of DocumentStore's load: NotInitialized once a document is read and until its tree is
    /// built (CreateDocumentRoot builds the tree only then), Error when the file is missing or the
    /// load fails, Success once the tree is built.
    /// </summary>
    public enum LoadStatus { NotInitialized = 0, Error = 1, Success = 2 }
}
