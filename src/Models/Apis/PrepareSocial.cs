/*
 * Declares the social-play bind call, which sends userId and areaId and returns a
 * MsgSocialSettingModel.
 */
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/social-plays/bind")]
    public class PrepareSocial : Api<MsgSocialSettingModel>
    {
        [PostParam("userId")]
        protected int m_userId;
        [PostParam("areaId")]
        protected int m_areaId;


        /// <summary>
        /// The parameterless form sends both ids as 0.
        /// </summary>
        public PrepareSocial() {
        }

        public PrepareSocial(int userId, int areaId) {
            this.m_userId = userId;
            this.m_areaId = areaId;
        }
    }
}
