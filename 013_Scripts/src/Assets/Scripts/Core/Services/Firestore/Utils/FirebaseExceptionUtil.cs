/*
 * Unwraps an AggregateException by following InnerException links for at most ten steps and
 * returning the last one reached. For example, A→B→C yields C, and a null argument yields null.
 */
using System;

namespace CyveVik.Core.Services.Firestore.Utils
{
    internal static class FirebaseExceptionUtil
    {
        private const int ExceptionSearchingDepth = 10;

        public static Exception GetDeepestInnerException(AggregateException exception)
        {
            Exception deepestException = exception;
            for (int i = 0; i < ExceptionSearchingDepth; i++)
            {
                if (deepestException?.InnerException == null)
                    break;

                deepestException = deepestException.InnerException;
            }

            return deepestException;
        }
    }
}
