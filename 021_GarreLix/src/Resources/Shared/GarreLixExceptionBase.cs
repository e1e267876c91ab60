namespace GarreLix.Resources.Shared
{
  /// <summary>
  /// Base of the library's exceptions; the cause, when given, is another of them.
  /// </summary>
  [System.Serializable]
  public class GarreLixExceptionBase : System.Exception
  {
    public GarreLixExceptionBase() {}
    public GarreLixExceptionBase(GarreLixExceptionBase innerException, string message) : base (message, innerException) {}
  }
}
