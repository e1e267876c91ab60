/*
 * Serializable exception built on GarreLixExceptionBase, optionally wrapping another such
 * exception.
 */
namespace GarreLix.Resources.Shared
{
  [System.Serializable]
  public class GarreLixException : GarreLixExceptionBase
  {
    public GarreLixException() {}
    /// <summary>
    /// Hands both arguments unchanged to the base constructor.
    /// </summary>
    public GarreLixException(GarreLixExceptionBase innerException, string message) : base (innerException, message) {}
  }
}
