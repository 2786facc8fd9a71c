/*
 * Exception for a missing user document, carrying only the caller's message.
 */
using System;

namespace CyveVik.Core.Services.Firestore.Exceptions
{
    public class UserDocumentDoesntExistException : Exception
    {
        public UserDocumentDoesntExistException(string message) : base(message)
        {
        }
    }
}
