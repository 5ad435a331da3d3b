/*
 * Sends HTTP requests one at a time through the shared HTTP singleton. Request enqueues an entry,
 * calls Tick to start it if the queue is idle, and returns a coroutine that finishes when that
 * entry is marked finished. Tick sends the next entry only when nothing is in flight. The
 * completion wrapper clears the processing flag, runs the caller's callback, then marks the entry
 * finished and ticks again in a finally block, so the next request still starts when a callback
 * throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace President.Networking
{
    public class RequestQueue
    {
        private class Entry
        {
            public string url;
            public byte[] postParams;
			public Action<Error, WWW> callback;
            public int context;
            public float delay;

            /// <summary>
            /// Set only by Finish; WaitForComplete polls it once per frame.
            /// </summary>
            public bool finished { get; private set; }
            public void Finish() { finished = true; }
        }

        private bool m_processing;
        protected string m_label;
        private Queue<Entry> m_queue = new Queue<Entry>();

        public RequestQueue(string label) {
            m_label = label;
        }

        public bool isWorking {
            get {
                // Entries still waiting to be sent count as work, not just the one in flight.
                return m_processing || m_queue.Count > 0;
            }
        }
		public YieldInstruction Request(string url, byte[] postParams, Action<Error, WWW> callback, float delay, int context) {
            Entry e = new Entry {
                url = url,
                postParams = postParams,
                callback = callback,
                context = context,
                delay = delay,
            };
            m_queue.Enqueue(e);
            Tick();
            return SingletonBehaviour<HTTP>.Instance.StartCoroutine(WaitForComplete(e));
        }
        IEnumerator WaitForComplete(Entry e) {
            while (!e.finished)
                yield return null;
            
            // This extra Tick does nothing unless the queue is idle with entries waiting.
            Tick();
        }
        void Tick() {
            if (!m_processing && m_queue.Count > 0) {
                var e = m_queue.Dequeue();

                m_processing = true;
                SingletonBehaviour<HTTP>.Instance.Request(
                    e.url,
                    e.postParams,
                    OnComplete(e),
                    e.delay,
                    e.context
                );
            }
        }
        private System.Action<Error, WWW> OnComplete(Entry entry) {
            return (error, www) => {
                // Cleared before the callback so a Request made inside the callback can be queued;
                // it is only sent by the Tick in the finally block.
                m_processing = false;
                try {
                    if (entry.callback != null)
                        entry.callback(error, www);
                } finally {
                    entry.Finish();
                    Tick();
                }
            };
        }
    }
}
