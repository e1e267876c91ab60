namespace GarreLix.Documents
{
    /// <summary>
    /// State of DocumentStore's load: NotInitialized until a document is loaded (CreateDocumentRoot
    /// builds the tree only then), Error when the file is missing, Success once it is read.
    /// </summary>
    public enum LoadStatus { NotInitialized = 0, Error = 1, Success = 2 }
}
