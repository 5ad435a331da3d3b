/*
 * Extension shortcuts that step through a building's parameter defs by level by calling static
 * lookups on BuildingParameterDef. GetNextParameter continues past the last level by following the
 * promotion target.
 */
namespace President.Models.Defs
{
    internal static class BUildingParameterDefExtensions
    {
        public static BuildingParameterDef GetParam( this BuildingDef building, int level )
        {
            return BuildingParameterDef.Get( building, level );
        }

        public static BuildingParameterDef GetNext( this BuildingParameterDef parameter )
        {
            return BuildingParameterDef.GetNext( parameter );
        }

        public static BuildingParameterDef GetNextParameter( this BuildingParameterDef parameter )
        {
            var next = BuildingParameterDef.GetNext( parameter );
            if( next != null ) {
                return next;
            }

            // At the last level there is no next parameter, so the promotion def for this
            // parameter supplies the following one. The result is null when there is no promotion
            // either.
            var promotion = BuildingPromotionDef.Get( parameter );
            return promotion == null ? null : promotion.toParam;
        }

        public static BuildingParameterDef GetPrev( this BuildingParameterDef parameter )
        {
            return BuildingParameterDef.GetPrev( parameter );
        }
    }
}
