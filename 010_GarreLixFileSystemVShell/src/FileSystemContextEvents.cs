using System.Windows;

namespace GarreLix.FileSystem.VShell
{
 /// <summary>
 /// The shell's routed events, kept apart from FileSystemContextBase so that its paths and hooks
 /// load where WPF's PresentationCore does not (under Mono). Nothing raises or handles them yet.
 /// </summary>
 public static class FileSystemContextEvents
 {
  public static readonly RoutedEvent FileNodeProgressEvent =
    EventManager.RegisterRoutedEvent(
      "FileNodeProgressEvent", RoutingStrategy.Bubble, typeof(FileNodeProgressRoutedEventHandler),
      typeof(FileSystemContextBase));

  public static readonly RoutedEvent FileSysOpReadyEvent =
    EventManager.RegisterRoutedEvent(
      "FileSysOpReadyEvent", RoutingStrategy.Bubble, typeof(FileSysOpReadyRoutedEventHandler),
      typeof(FileSystemContextBase));
 }

 public delegate void FileNodeProgressRoutedEventHandler(object sender, RoutedEventArgs e);

 public delegate void FileSysOpReadyRoutedEventHandler(object sender, RoutedEventArgs e);
}
