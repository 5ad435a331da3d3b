/*
 * Read-only data for a local notification: id, invoke date, message and url.
 */
using System;

namespace President {
    public interface ILocalNotification {
        int id { get; }
        DateTime invokeDate { get; }
        string message { get; }
        string url { get; }
    }
}
