/*
 * Runs a single-play action on the user model: StartAction, Prepare and Sync happen at once, while
 * Execute and Finish wait until the action raises OnCompleteSync.
 */
using President.Models;


namespace President.Networking
{
    public class DelayedSinglePlayExecutor : SinglePlayExecutor
    {
        public DelayedSinglePlayExecutor(Session session) : base(session)
        {
        }

        public override void Execute(UserModel context, ActionBase<UserModel> action)
        {
            // The user model serves as both the action's self and its executing context.
            var model = context;
            action.self = model;
            action.executingContext = model;

            StartAction(action, model);

            // Phase: Prepare
            if (!Try(action.Prepare, action))
            {
                // A false result from Try ends the flow here, and nothing later runs for this
                // action.
                return;
            }

            // Phase: Sync
            if (!Try(action.Sync, action))
            {
                return;
            }

            // Wait for sync to complete
            action.OnCompleteSync += (act) =>
            {
                // Phase: Execute
                if (!Try(ctx =>
                {
                    return action.Execute(action.self);
                }
                , action))
                {
                    // If Execute fails inside the handler, Finish is skipped.
                    return;
                }

                action.Finish(context);
            };
        }
    }
}
