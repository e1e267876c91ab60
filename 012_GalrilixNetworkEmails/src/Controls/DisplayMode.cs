/*
 * Names three display states, with None as the zero default value.
 */
namespace Galrilix.Network.Emails.Controls
{
    internal enum DisplayMode
    {
        None,
        Compact,
        Expanded
    }
}
