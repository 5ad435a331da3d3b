/*
 * Carries an InsufficientResources snapshot, serialized to bytes in its insufficientResources
 * field. Execution changes no state and always returns true.
 */
namespace President.Models
{
    using App;

    [PresidentAction(ActionType.Area_updateInsufficientResources)]
    [MultiPlayAction(false)]
    [DontBuffer]
    public class UpdateInsufficientResourcesAction : PresidentAction
    {
        [SerializableField("insufficientResources")]
        protected byte[] m_buffer;

        public UpdateInsufficientResourcesAction()
        {
        }

        public UpdateInsufficientResourcesAction(InsufficientResources insufficients)
        {
            m_buffer = Serializer.Serialize(insufficients);
        }

        public override bool ExecuteImpl(UserModel context)
        {
            return true;
        }
    }
}
