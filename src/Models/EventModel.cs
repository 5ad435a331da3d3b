/*
 * Base event model carrying an id, start and end times, a picture flag and a compatible version.
 * Subclasses are tagged with SubClass and an EventType value, as NotImplEventModel is here, and
 * the SuperClass attribute names the "type" key with a STRING kind.
 */
using President.Networking;
using System;

namespace President.Models {

    [SuperClass(typeof(EventType), "type", SuperClassAttribute.Type.STRING)]
    public class EventModel : IHasCompatibleVersion {

        [SerializableField("id")]
        protected XorInt m_id;
        public int id { get { return m_id; } }

        [SerializableField("startAt")]
        protected DateTime m_startAt;
        public DateTime startAt { get { return m_startAt; } }

        [SerializableField("endAt")]
        protected DateTime m_endAt;
        public DateTime endAt { get { return m_endAt; } }

        [SerializableField("enablePicture"), TemporaryOptional]
        protected bool m_enablePicture;
        public bool enablePicture { get { return m_enablePicture; } }

        /// <summary>
        /// Starts at int.MaxValue and is exposed as compatibleVersion to meet
        /// IHasCompatibleVersion.
        /// </summary>
        [SerializableField("acv")]
        protected XorInt m_compatibleVersion = int.MaxValue;
        public int compatibleVersion { get { return m_compatibleVersion; } }
    }

    [SubClass(EventType.NOTIMPL)]
    public class NotImplEventModel : EventModel {

    }
}
