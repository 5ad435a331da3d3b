/*
 * Request for /user-settings/set-language that sends one language string, fixed at construction,
 * with None as its reply type.
 */
namespace President.Models.Apis
{
    [Networking.EntryPoint("/user-settings/set-language", "言語設定を変更する")]
    public class SetLanguage : Networking.Api<None>
    {
        [Networking.PostParam("language")]
        protected string m_language;

        public SetLanguage(string language)
        {
            m_language = language;
        }
    }
}
