/*
 * Exposes two fixed company identifiers, 1 and 2, as static read-only properties.
 */
namespace President.App
{
    public static class Constants
    {
        public static int ZachGoldCompanyId
        {
            get { return 1; }
        }

        public static int BillBanksCompanyId
        {
            get { return 2; }
        }
    }
}
