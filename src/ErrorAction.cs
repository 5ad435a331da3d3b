/*
 * Handles an error action sent for a user. When it runs for the current session's own user, it
 * turns the numeric status into one of three outcomes: ignore it, roll back multiplayer resources,
 * or throw a critical exception. ToString adds the message, file and line to the base text.
 */
using President.Models;
using President.Networking;
using System;

namespace President { 
    [PresidentAction(ActionType.Error)]
    [MultiPlayAction(false)]
    public class ErrorAction : PresidentAction { 

        /// <summary>
        /// Values run from 1 to 3. Status is held as a plain int and is compared against these
        /// values after casting.
        /// </summary>
        public enum ERRORSTATUS{
            IGNORE= 0x01,
            REVERT = 0x02,
            CRITICAL = 0x03,
        };
        [SerializableField("status")]
        protected int status;
        [SerializableField("message")][Optional]
        protected string message;

        [Optional][SerializableField("file")]
        protected string file;
        [SerializableField("line")][Optional]
        protected int line;

        public ErrorAction() { }

        public override string ToString() {
            return string.Format("{0}, {1}, {2}, {3}", base.ToString(), message, file, line);
        }

        public override bool ExecuteImpl(UserModel context ) {
            // Only the session's own user is affected. For any other context the action reports
            // success and does nothing.
            if( context != currentSession.user){
                return true;
            }

            // A status outside 1 to 3 falls through to default and returns false.
            switch(status){
                case (int)ERRORSTATUS.CRITICAL:
                    throw new CriticalErrorException();
                case (int)ERRORSTATUS.IGNORE:
                {
                    return true;
                }
                case (int)ERRORSTATUS.REVERT:
                    // In a single-play session REVERT has nothing to roll back and simply returns
                    // true.
                    if(Session.current.isMulti){
                        MultiPlayExecutor puser = Session.current.executor as MultiPlayExecutor;
                        // In multiplayer the executor has to be a MultiPlayExecutor. Otherwise
                        // execution fails with false.
                        if( puser == null){
                            return false;
                        }

                        // Rolls back the resources recorded under this action's own hash.
                        puser.RollbackResources(hash);
                    }
                    return true;
                default:
                    break;
            }

            return false;
            
        }

        /// <summary>
        /// Critical error exception.
        /// </summary>
        private class CriticalErrorException : Exception {
            public CriticalErrorException(){}
        }        
    }
}
