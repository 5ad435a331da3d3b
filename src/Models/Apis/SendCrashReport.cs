/*
 * Request object for the /reports/crash entry point that carries one data string, set only through
 * the constructor and read back through a getter. Its reply type is UpdateModel.
 */
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/reports/crash")]
    public class SendCrashReport : Api<UpdateModel>
    {
        [PostParam("data")]
        protected string m_data;

        public string data
        {
            get
            {
                return m_data;
            }
        }

        /// <summary>
        /// Leaves data null.
        /// </summary>
        public SendCrashReport()
        {
        }

        public SendCrashReport(string data)
        {
            m_data = data;
        }
    }
}
