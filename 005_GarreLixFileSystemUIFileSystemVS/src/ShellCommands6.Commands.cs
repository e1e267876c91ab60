/*
 * Declares two private constructors that pass an executor, a filter and, optionally, validators to
 * CommandBase<FileItem6>. Because they are private, only ShellCommands6 itself can create
 * instances.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Resources;


using System.Linq.Expressions;

using System.Data.Linq;





namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ShellCommands6 : CommandBase<FileItem6>
    {
        private ShellCommands6(EntityHandler<FileItem6> exe, EntityFilter<FileItem6> prob) : base(exe, prob)
        {
        }

        private ShellCommands6(EntityHandler<FileItem6> exe, EntityFilter<FileItem6> prob, EntityMatcher<FileItem6>[] validators) : base(exe, prob, validators)
        {
        }
    }
}
