/*
 * Holds a static debug setup hook that takes a session and has an empty body.
 */
using UnityEngine;
using President.App;
using President.Grid;
using President.Models;

namespace President
{
    public class DebugMain
    {
        #region Sample methods

        public static void DebugSetup(Session session)
        {
        }

        #endregion
    }
}
