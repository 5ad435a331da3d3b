/*
 * Models reservations that belong to a user and are handled through a session. The SuperClass and
 * SubClass attributes map the integer type field to CoinReservation or NoneReservation.
 * ShouldProcess decides whether a reservation is handled. Prepare and Execute are hooks for
 * subclasses; the only one that acts is CoinReservation, which adds its amount to the user's coins
 * in Prepare.
 */
using President.Models;
using President.Models.Defs;
using President.Networking;

namespace President.Models
{
    [SuperClass(typeof(ReservationType), "type", SuperClassAttribute.Type.INT)]
    public class Reservation : ILockable
    {
        private Locker m_locker = (new Locker()).SetLabel("reservation");

        [SerializableField("reserveId")]
        protected int m_id;

        [SerializableField("userId")]
        protected int m_userId;

        public Reservation()
        {
        }

        public Reservation(UserModel user)
        {
            m_userId = user.id;
        }

        public Locker locker
        {
            get
            {
                return m_locker;
            }
        }

        public int id
        {
            get
            {
                return m_id;
            }
        }

        public int userId
        {
            get
            {
                return m_userId;
            }
        }

        public virtual void Prepare(Session session)
        {
        }

        public virtual void Execute(Session session)
        {
            // No operation
        }

        /// <summary>
        /// Processed only when the session knows the user and that user is either the current user
        /// or an NPC. The comparison uses Session.current rather than the session argument.
        /// </summary>
        public bool ShouldProcess(Session session)
        {
            var user = session.RetrieveUser(m_userId);

            if (user == null)
            {
                return false;
            }

            if (user == Session.current.user)
            {
                return true;
            }

            return user.isNpc;
        }
    }

    [SubClass(ReservationType.COIN)]
    public class CoinReservation : Reservation
    {
        /// <summary>
        /// The coin amount is read from the params field.
        /// </summary>
        [SerializableField("params")]
        protected int m_amount;

		public CoinReservation() {
		}

		public CoinReservation(UserModel user, int amount) : base(user) {
			m_amount = amount;
		}

        /// <summary>
        /// Does nothing if the session cannot find the user. Otherwise the amount is added to the
        /// user's coins as is, with no sign check.
        /// </summary>
        public override void Prepare(Session session)
        {
            var user = session.RetrieveUser(m_userId);

            if (user != null)
            {
                user.coin += m_amount;
            }
        }
    }

    [SubClass(ReservationType.NONE)]
    public class NoneReservation : Reservation
    {
    }
}
