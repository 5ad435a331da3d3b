/*
 * Exception type that carries only a message.
 */
namespace President {
    using System;

    public class ActionFailedException : Exception
    {
        public ActionFailedException(string msg) : base(msg)
        {
        }
    }
}
