/*
 * Defines the credential request handed to an authentication handler. Status starts at Unknown and
 * RequestContext at an empty string.
 */
namespace GarreLix.FileSystem.VShell
{
 public delegate void AuthenticationRequestHandler(AuthRequest auth);

 public enum AuthStatus
 {
  Unknown = 0,
  UserAttempt,
  AuthSuccess,
  AuthFailed,
  UserCancel,
  ConnectFailed,
  SiteDenied,
  LocalSysDenied,
  NotReady
 };

 public class AuthRequest
 {
  public string UserName { get; set; }
  public string Password { get; set; }
  public string RequestContext = "";
  public AuthStatus Status = AuthStatus.Unknown;
 }
}
