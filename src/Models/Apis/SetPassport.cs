/*
 * Request for /users/passport that sends three integers, all set by the constructor. The model
 * argument goes out as passportId, color as clothVariationNum and colorSkin as skinVariationNum.
 */
namespace President.Models.Apis
{
    [Networking.EntryPoint("/users/passport")]
    public class SetPassport : Networking.Api<None>
    {
        [Networking.PostParam("passportId", "選択しているモデルID")]
        protected int m_model;

        [Networking.PostParam("clothVariationNum", "選択しているカラーの種類")]
        protected int m_color;

        [Networking.PostParam("skinVariationNum", "選択しているカラーの種類")]
        protected int m_colorSkin;

        public SetPassport(int model, int color, int colorSkin)
        {
            m_model = model;
            m_color = color;
            m_colorSkin = colorSkin;
        }
    }
}
