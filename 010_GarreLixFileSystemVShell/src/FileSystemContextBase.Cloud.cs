namespace GarreLix.FileSystem.VShell
{
 public partial class FileSystemContextBase
 {
  public static GarreLix.FileSystem.UI.FileSystemVShellDB.CryptedDriveCollection StorageCloudSet = null;
 }
}
