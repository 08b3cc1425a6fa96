using System;

namespace Jalvifen.Utils.Args
{
    /// <summary>
    /// The email address entered on the Instagram sign-up details page, passed with its
    /// EmailEntered event.
    /// </summary>
    public class EmailEnteredEventArgs : EventArgs
    {
        public EmailEnteredEventArgs(string emailAddress) => EmailAddress = emailAddress;

        public string EmailAddress { get; }
    }
}
