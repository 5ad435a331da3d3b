/*
 * Serializable per-happening parameters (duration, hit points, move cost and an optional file
 * name), looked up from a happening through the happening indexer.
 */
using System;
using System.Collections.Generic;
namespace President.Models.Defs {
  [ClassSerializable]
  public class HappeningParamDef : Def<HappeningParamDef>, IBelongsToHappening {

    [SerializableField("happeningId", Type="HappeningDef")]
    protected Def<HappeningDef>.Ref m_happeeningDef = null;

    [SerializableField("duration", Comment = "ハプニングの発生期間"
                       + "(実際はこの値に建物のマス数を掛けて使う)")]
    protected ScalableTimeSpan m_duration;

    [SerializableField("hitPoint", Comment = "最大HP")]
    protected int m_hp;

    [SerializableField("moveCost", Comment = "移動速度")]
    protected ScalableTimeSpan m_moveCost;

    [SerializableField("fileName", Comment = "生成ファイル名(怪獣用?)"),
     OptionalAttribute]
    protected TranslateModel m_fileName = null;

    public HappeningDef happeningDef { get { return m_happeeningDef.Value; } }
    public ScalableTimeSpan duration { get { return m_duration; } }
    public int hp { get { return m_hp; } }
    public ScalableTimeSpan moveCost { get { return m_moveCost; } }
    /// <summary>
    /// The optional file name is exposed through a string conversion of the translate model.
    /// </summary>
    public string fileName { get { return (string)m_fileName; } }

    /// <summary>
    /// Returns every parameter def that the happening indexer has filed under the given happening.
    /// </summary>
    public static IEnumerable<HappeningParamDef> Get(HappeningDef happening) {
      return Indexer<HappeningIndexer>().Get<HappeningParamDef>(happening);
    }
  }
}
