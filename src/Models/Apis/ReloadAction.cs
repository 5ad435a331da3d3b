/*
 * Abstract base for the action reload calls. The sequence given to the constructor is sent as
 * version, and the reply type is None.
 */
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis {
    public abstract class ReloadAction : Api<None> {

        [PostParam("version")]
        protected int m_seqId;

        public ReloadAction(int seq) {
            this.m_seqId = seq;
        }
    }
}
