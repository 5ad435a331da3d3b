/*
 * Named integer version thresholds, kept as constants, with several names sharing one value.
 * Because they are const, other assemblies copy the values in when they are built, so changing one
 * means rebuilding those callers.
 */
namespace President.App {
    public static class VersionNumber {
        public const int AddHunt = 3;
        public const int ChangeEventPanelLotteryPoint = 100;
        public const int ChangeActiveSkillTargetUser = 101;
        public const int FixProductItemInsufficient = 102;
        /// <summary>
        /// This has the same value as FixProductItemInsufficient, so a check against either name
        /// gives the same result.
        /// </summary>
        public const int AnimalCaptureEvent = 102;
        public const int ThankYou = 103;
        public const int DontUseGroundInfo = 104;
        public const int EffectAddGenerateItemPassiveSkill = 105;
        public const int FriendHelp = 105;
        public const int PvPDeck = 106;
        public const int SplitWaterways = 107;
        public const int Layout = 107;
        public const int effectPassiveFever = 107;
        public const int TeamBattle = 107;
        public const int helpHunt = 108;
        public const int FirstTimeSkillBoost = 108;
        public const int ProductHQ = 111;
        public const int Fishing = 112;
        public const int AsiaRelease = 113;
        public const int UpdateInitialArea = 114;
    }
}
