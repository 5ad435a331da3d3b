/*
 * Declares the multi-play bind call. The area id passed to the constructor is sent as multiAreaId,
 * and the reply is a MsgMultiSettingModel.
 */
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis {
    [EntryPoint("/multi-plays/bind", "実際にマルチにする為のコネクションを張る")]
    public class PrepareMulti : Api<MsgMultiSettingModel> {

        [PostParam("multiAreaId")]
        protected int m_multiAreaId;

        public PrepareMulti(int multiAreaId) {
            this.m_multiAreaId = multiAreaId;
        }
    }
}
