/*
 * Carries a single string key taken from the "uh" field.
 */
namespace President.Models
{

    public class AdvancedLoginResponse
    {
        [TemporaryOptional, SerializableField("uh")]
        public string key;
    }
}
