/*
 * Enlarges the user's inviolable land area to a new rectangle, paid for in coin. The old and new
 * rectangles are stored as separate min and max integers so that the action serializes. Prepare
 * locks the user and charges the coin when the user is manageable. Execute sets the area to the
 * new range. If the user is the session user or on the same team, it also emits EXTEND with the
 * new range minus the old one.
 */
namespace President.Models
{

    [PresidentAction(ActionType.Area_extendByCoin)]
    [MultiPlayAction(true)]
    public class ExtendLandByCoinAction : PresidentAction
    {
        [SerializableField("coin")] protected int m_coin;

        [SerializableField("pastFromX")] protected int m_pastFromX;
        [SerializableField("pastFromY")] protected int m_pastFromY;

        [SerializableField("pastToX")] protected int m_pastToX;
        [SerializableField("pastToY")] protected int m_pastToY;

        [SerializableField("fromX")] protected int m_fromX;

        [SerializableField("fromY")] protected int m_fromY;

        [SerializableField("toX")] protected int m_toX;

        [SerializableField("toY")] protected int m_toY;

        public ExtendLandByCoinAction()
        {
        }

        public ExtendLandByCoinAction(RectArea pastRect, RectArea rect, int coin)
        {
            m_coin = coin;
            // Indices 0 to 3 of ToMinMax are stored as fromX, fromY, toX and toY, the same order
            // that range passes back to FromMinMax.
            int[] temp = rect.ToMinMax();
            m_fromX = temp[0];
            m_fromY = temp[1];
            m_toX = temp[2];
            m_toY = temp[3];
            int[] pastTemp = pastRect.ToMinMax();
            m_pastFromX = pastTemp[0];
            m_pastFromY = pastTemp[1];
            m_pastToX = pastTemp[2];
            m_pastToY = pastTemp[3];
        }

        public RectArea range { get { return RectArea.FromMinMax(m_fromX, m_fromY, m_toX, m_toY); } }

        RectArea pastRange { get { return RectArea.FromMinMax(m_pastFromX, m_pastFromY, m_pastToX, m_pastToY); } }

        public override bool PrepareImpl(UserModel user)
        {
            Lock(user);
            // When IsManageable is false, the user is locked but nothing is paid.
            if (IsManageable(user))
                user.Pay(new PriceModel(m_coin, 0, 0));
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var area = Session.current.GetInviolableArea(user);
            // range.Sub(pastRange) is the value passed with the EXTEND event. The area itself is
            // set to the whole new range.
            var subAreaPartOfRectArea = range.Sub(pastRange);
            area.Set(range);
            if (user.IsSameUserOrTeam(currentSession.user))
            {
                user.Emit(UserModel.EventType.EXTEND, subAreaPartOfRectArea);
            }
            return true;
        }
    }

    static class ExtendLandByCoinActionExtensions
    {
        public static ExtendLandByCoinAction ExtendByCoin(this UserModel user, RectArea pastRange, RectArea range, PriceModel price)
        {
            // Only the coin part of the price is passed on, cast to int. The other two price
            // components are sent as zero in Prepare.
            var action = new ExtendLandByCoinAction(pastRange, range, (int) price.coin);
            return user.Execute(action);
        }
    }
}
