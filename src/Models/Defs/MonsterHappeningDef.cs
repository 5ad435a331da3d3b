/*
 * Serializable monster happening definition with a size and a sub-type; it produces a
 * broken-building ability model for unsupported buildings and picks its targets by building type.
 */
using System;
using Message;
namespace President.Models.Defs {
  [ClassSerializable, SubClass((int)HappeningType.MONSTER)]
  public class MonsterHappeningDef : HappeningDef {

    [TemporaryOptionalAttribute, SerializableField("subType", Comment = "種別詳細(腹ぺことキング等")]
    protected string m_subType = null;

    [TemporaryOptionalAttribute, SerializableField("size")]
    protected int m_size = 2;

    public int size { get { return m_size; } }
    public string subType { get { return m_subType; } }

    public override BuildingAbilityModel
                    GetUnsupportAbilityModel(DateTime time, string hash) {
      return new MonsterBrokenBuildingAbilityModel(time, hash);
    }

    public override string completeTitle {
      get { return ConstantsDef.Instance.fireCompleteTitle; }
    }

    public bool IsTargetBuilding(BuildingModel building) {
      // Only buildings whose def type id equals 1 are targets.
      return building.def.type.id == 1;
    }
  }
}
