/*
 * Declares the paged present list call. offset and limit are sent as post parameters, and the
 * reply is a list of PresentModel.
 */
using President.Models.Defs;
using President.Networking;
using System.Collections.Generic;

namespace President.Models.Apis {

    /// <summary>
    /// プレゼント一覧
    /// </summary>
    [EntryPoint("/user-present/index")]
    public class PresentList : Api<List<PresentModel>> {

        [PostParam("offset")]
        protected int m_offset;
        public int offset { get { return m_offset; } set { this.m_offset = value; } }

        [PostParam("limit")]
        protected int m_limit;
        public int limit { get { return m_limit; } set { this.m_limit = value; } }

        /// <summary>
        /// Leaves offset and limit at 0 until they are set through the properties.
        /// </summary>
        public PresentList() {
        }

        public PresentList(int offset, int limit) {
            this.m_offset = offset;
            this.m_limit = limit;
        }

    }

}
