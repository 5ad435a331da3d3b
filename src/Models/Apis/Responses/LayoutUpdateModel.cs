/*
 * Wraps the one integer command a layout update response carries, mapped from the serialized key
 * "command" and exposed read-write.
 */
namespace President.Models.Apis.Responses
{
    public class LayoutUpdateModel
    {
        [SerializableField("command") ]
        private int m_command;

        public LayoutUpdateModel()
        {
        }

        public int command { 
            get
            {
                return m_command;
            }

            set
            {
                m_command = value;
            }
        }
    }
}
