/*
 * Time source contract: it reads the time, reports whether that time is valid, and takes an
 * authorized time through either a normal or a forced setter.
 */
using UnityEngine;
using System;

namespace President {
    public interface ITimeProvider {
        DateTime GetTime();
        bool isValid {get;}
        void SetAuthorizedTime(DateTime time);
        void ForceSetAuthorizedTime(DateTime time);
        }
    }
