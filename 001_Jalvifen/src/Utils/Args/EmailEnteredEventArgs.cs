using System;

namespace Jalvifen.Utils.Args
{
    public class EmailEnteredEventArgs : EventArgs
    {
        public EmailEnteredEventArgs(string emailAddress) => EmailAddress = emailAddress;

        public string EmailAddress { get; }
    }
}
