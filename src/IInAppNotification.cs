/*
 * Contract for an in-app notification: a passport, message text, a settable notify time and a
 * touchable check for each session.
 */
using System;

namespace President {
using Models;
    using UnityEngine;

    public interface IInAppNotification {
        PassportModel GetPassport();
        string GetMessage();
        DateTime notifiedAt { get;set; }
        bool IsTouchable(President.Models.Session session);
    }
}
