/*
 * Declares the capture achievement progress call. The event id given to the constructor is sent as
 * captureEventId and has no public setter.
 */
using President.Networking;

namespace President.Models.Apis {

    [EntryPoint("/capture-achievement/progress")]
    public class PictureBookItemList : Api<PictureBookItemListModel> {

        [PostParam("captureEventId")]
        protected int m_captureEventId;
        public int captureEventId { get { return m_captureEventId; } }

        public PictureBookItemList(int captureEventId) {
            this.m_captureEventId = captureEventId;
        }

    }

}
