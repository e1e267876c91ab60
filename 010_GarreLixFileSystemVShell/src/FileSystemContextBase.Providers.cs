using System;
using System.Collections.Generic;

namespace GarreLix.FileSystem.VShell
{
 /// <summary>
 /// The hooks the data providers (009) call besides the first commit's own ones.
 /// </summary>
 public partial class FileSystemContextBase
 {
  /// <summary>
  /// The shell's root set group: DataProviderStore.InitializeProviders tells the group it is
  /// handed when the documents are loaded, and SaveConfig asks this one to save its data.
  /// </summary>
  public static DataProviders.RootSetGroupHost RootAccessRootSetGroup = new DataProviders.RootSetGroupHost();

  /// <summary>
  /// Lists the security stores whose documents the shell has open; SaveAccountSystem saves each.
  /// The shell sets it; until then none is open.
  /// </summary>
  public static Func<IEnumerable<OpenDocumentNode>> GetOpenDocumentsDel = () => new OpenDocumentNode[0];
 }

 /// <summary>
 /// A security store document the shell has open: the store record it shows.
 /// </summary>
 public class OpenDocumentNode
 {
  public object Item { get; set; }
 }
}
