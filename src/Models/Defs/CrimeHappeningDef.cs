/*
 * Serializable definition of the crime happening: a ranged happening with a single fixed reach,
 * carrying a size for its degree.
 */
using System;
using Message;
namespace President.Models.Defs {
  [ClassSerializable, SubClass((int)HappeningType.CRIME)]
  public class CrimeHappeningDef : RangedHappeningDef {

    [TemporaryOptionalAttribute, SerializableField("subType", Comment = "度合い")]
    protected HappeningSize m_subType = new HappeningSize();
    public HappeningSize subType {
      get { return m_subType; }
    }
    /// <summary>
    /// Minimum and maximum both return m_range, so a crime's range never varies.
    /// </summary>
    public override int GetMinRange() { return m_range; }
    public override int GetMaxRange() { return m_range; }

    public override BuildingAbilityModel
                    GetUnsupportAbilityModel(DateTime time, string hash) {
      throw new InvalidOperationException("Crime can't available");
    }

    public override string completeTitle {
      get { return ConstantsDef.Instance.crimeCompleteTitle; }
    }
  }
}
