namespace GarreLix.Documents
{
    /// <summary>
    /// Code0 is zero, so an unset LoadStatus field reads as Code0.
    /// </summary>
    public enum LoadStatus { Code0 = 0, Code1 = 1, Code2 = 2, Code3 = 3 }
}
