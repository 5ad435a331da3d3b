/*
 * Request object for /users/birthday holding a year and a month. The constructor sets both, and
 * the write-only year and month properties can change either value before the request is used. The
 * reply type is BirthModel.
 */
namespace President.Models.Apis
{
    [Networking.EntryPoint("/users/birthday")]
    public class SetBirthDay : Networking.Api<BirthModel>
    {
        [Networking.PostParam("year")]
        private int m_year;

        [Networking.PostParam("month")]
        private int m_month;

        public SetBirthDay(int year, int month)
        {
            m_year = year;
            m_month = month;
        }

        public int year { set { m_year = value; } }

        public int month { set { m_month = value; } }
    }
}
