/*
 * Holds the single integer status value that a layout check response carries under the serialized
 * key "status", read and written through the status property.
 */
namespace President.Models.Apis.Responses
{
    public class LayoutCheckStatusModel
    {
        [SerializableField("status") ]
        private int m_status;

        public LayoutCheckStatusModel()
        {
        }

        public int status { 
            get
            {
                return m_status;
            }

            set
            {
                m_status = value;
            }
        }
    }
}
