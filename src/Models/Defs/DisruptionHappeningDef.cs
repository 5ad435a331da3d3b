/*
 * Serializable disruption happening definition, registered under its happening type; it supplies
 * its own completion title and throws when asked for an unsupport ability model.
 */
using Message;
using System;
namespace President.Models.Defs {
    [ClassSerializable, SubClass((int)HappeningType.DISRUPTION)]
  public class DisruptionHappeningDef : HappeningDef {

    public override BuildingAbilityModel
                    GetUnsupportAbilityModel(DateTime time, string hash) {
      throw new InvalidOperationException("Disruption can't available");
    }

    public override string completeTitle {
      get { return ConstantsDef.Instance.disruptionCompleteTitle; }
    }
  }
}
