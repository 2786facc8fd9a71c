/*
 * Pairs a success callback with a failure callback, both fixed at construction; the constructor
 * does not check either for null.
 */
using System;

namespace PrinoNo.CoreLib.Data {
    public class SuccessFailActions {
        public SuccessFailActions(
            Action onSuccess,
            Action onFail
        ) {
            OnSuccess = onSuccess;
            OnFail = onFail;
        }

        public Action OnSuccess { get; }
        public Action OnFail { get; }
    }
}
