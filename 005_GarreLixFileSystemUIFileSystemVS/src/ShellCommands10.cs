/*
 * Specialises CommandBase to ItemDeletedArgs; both constructors are private, so only code inside
 * ShellCommands10 can create instances, passing a handler, a filter and an optional matcher array
 * to the base.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ShellCommands10 : CommandBase<ItemDeletedArgs>
    {
        private ShellCommands10(EntityHandler<ItemDeletedArgs> exe, EntityFilter<ItemDeletedArgs> prob) : base(exe, prob)
        {
        }

        private ShellCommands10(EntityHandler<ItemDeletedArgs> exe, EntityFilter<ItemDeletedArgs> prob, EntityMatcher<ItemDeletedArgs>[] validators) : base(exe, prob, validators)
        {
        }
    }
}
