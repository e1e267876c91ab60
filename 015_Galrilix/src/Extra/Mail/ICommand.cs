/*
 * Contract for a mail command that runs with arguments and signals completion.
 */
using System;

namespace Extra.Mail
{
    internal interface ICommand
    {
        event EventHandler<ResponseEventArgs> Completed;

        void Execute(params object[] command);

        bool IsComplete { get; }
    }
}
