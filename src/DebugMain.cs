using UnityEngine;
using Core;
using MsgPack;
using MsgPack.Serialization;
using President.App;
using Fabric;
using President.Grid;
using GameLocalization;
using President.Models;

namespace President
{
    public class DebugMain
    {
        #region Sample methods

        /// <summary>
        /// Empty body: calling it does nothing for any session.
        /// </summary>
        public static void DebugSetup(Session session)
        {
        }

        #endregion
    }
}
