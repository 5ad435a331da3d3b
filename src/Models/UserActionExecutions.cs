/*
 * An extension method runs an action through the user's executor on its proxy user and returns the
 * same action for chaining.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Models
{
    public static class UserActionExecutions
    {
        public static T Execute<T>( this IHasUserExecutor user, T action ) where T : PresidentAction
        {
            user.executor.Execute( user.GetProxyUser(), (ActionBase<UserModel>)action);
            return action;
        }
    }

}
