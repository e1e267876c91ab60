/*
 * Builds a command over FileItem12 by passing a handler, a filter and optional matchers to
 * CommandBase, and publishes seven shared WPF routed commands owned by this type.
 */
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  public class ProblemEditor2 : CommandBase<FileItem12>
  {
    #region Constructions and Finalizations
    /// <summary>
    /// With no access modifier this constructor is private, so instances can only be created from
    /// inside this class.
    /// </summary>
    ProblemEditor2(EntityHandler<FileItem12> exe, EntityFilter<FileItem12> prob)
      : base (exe, prob)
    { 
    }

    /// <summary>
    /// Also private; the validators array is passed to the base class as given.
    /// </summary>
    ProblemEditor2(EntityHandler<FileItem12> exe, EntityFilter<FileItem12> prob, EntityMatcher<FileItem12>[] validators)
      : base(exe, prob, validators)
    {

    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Routed commands are static and do nothing themselves: WPF runs them only through a
    /// CommandBinding that handles them along the element tree.
    /// </summary>
    public static readonly RoutedCommand ValidateCommand = new RoutedCommand("ValidateCommand", typeof(ProblemEditor2));
    public static readonly RoutedCommand ExecuteCommand = new RoutedCommand("ExecuteCommand", typeof(ProblemEditor2));
    public static readonly RoutedCommand ResetCommand = new RoutedCommand("ResetCommand", typeof(ProblemEditor2));
    public static readonly RoutedCommand SaveCommand = new RoutedCommand("SaveCommand", typeof(ProblemEditor2));
    public static readonly RoutedCommand OpenCommand = new RoutedCommand("OpenCommand", typeof(ProblemEditor2));
    public static readonly RoutedCommand CopyCommand = new RoutedCommand("CopyCommand", typeof(ProblemEditor2));
    public static readonly RoutedCommand ClearCommand = new RoutedCommand("ClearCommand", typeof(ProblemEditor2));
    #endregion
  }
}
