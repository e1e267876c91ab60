/*
 * Message states as sequential values from None to Flagged.
 */
namespace Extra.Mail
{
    public enum MessageFlags
    {
        None = 0,
        Seen = 1,
        Answered = 2,
        Flagged = 3
    }
}
