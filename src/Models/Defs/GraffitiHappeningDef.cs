/*
 * Serializable graffiti happening definition, registered under its happening type, with its own
 * completion title and no unsupport ability model.
 */
using Message;
using System;
namespace President.Models.Defs {
  [ClassSerializable, SubClass((int)HappeningType.GRAFFITI)]
  public class GraffitiHappeningDef : HappeningDef {

    public override BuildingAbilityModel
                    GetUnsupportAbilityModel(DateTime time, string hash) {
      throw new InvalidOperationException("Graffiti can't available");
    }

    public override string completeTitle {
      get { return ConstantsDef.Instance.graffitiCompleteTitle; }
    }

    /// <summary>
    /// Both flags are true, so graffiti is marked as a promotion-only happening.
    /// </summary>
    public override bool availableInPromotion { get { return true; } }
    public override bool onlyAvailableInPromotion { get { return true; } }
  }
}
