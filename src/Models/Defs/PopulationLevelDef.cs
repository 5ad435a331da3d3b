/*
 * Describes one population level: the population value it stands for and the list of mob entries
 * to spawn at random. Deserialize reads the population value, then the mob list, then the base id
 * and version fields from a serialized node. The properties only read these values.
 */
using System.Collections.Generic;

namespace President.Models.Defs
{
    /// <summary>
    /// Defines the def for PopulationLevel.
    /// </summary>
    [StaticSerializable("PopulationLevel", NeedValidation = false, Compress = true)]
    public class PopulationLevelDef : Def<PopulationLevelDef>, IStaticSerializable
    {
        /// <summary>
        /// 人口値
        /// </summary>
        [SerializableField("people")]
        private XorInt m_people;

        /// <summary>
        /// ランダムで出現させるmobのリスト
        /// </summary>
        [SerializableField("populationLevelMobs")]
        private List<PopulationLevelMobModel> m_mobs;

        private static DicKey m_people_scr_i = new DicKey("people");
        private static DicKey m_mobs_scr_i = new DicKey("populationLevelMobs");

        private static DicKey m_id_scr_i = new DicKey("id");
        private static DicKey m_compatibleVersion_scr_i = new DicKey("v");

        /// <summary>
        /// Gets the people.
        /// </summary>
        public int people
        {
            // The XorInt field is converted to int when read.
            get { return m_people; }
        }

        /// <summary>
        /// ランダムで出現させるmobのリスト
        /// </summary>
        public List<PopulationLevelMobModel> mobs
        {
            get { return m_mobs; }
        }

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot child;
            child = dic.Push(m_people_scr_i);
            m_people = new XorInt(child.intValue, ctx);
            dic.Pop();

            child = dic.Push(m_mobs_scr_i);
            // A serialized null gives a null list rather than an empty one, so code that reads
            // mobs must handle null. An empty serialized list gives an empty List.
            if (child.isNull)
            {
                m_mobs = null;
            }
            else
            {
                // Each element is reached by pushing its index onto the list node and popping back
                // before the next one, so items are added in serialized order.
                int arrayLength = child.listCount;
                m_mobs = new List<PopulationLevelMobModel>(arrayLength);
                for (int i = 0; i < arrayLength; ++i)
                {
                    child.Push(i);
                    PopulationLevelMobModel listItem = (PopulationLevelMobModel)ObjSerializer.DeserializeImpl(ctx, typeof(PopulationLevelMobModel), child);
                    child.Pop();
                    m_mobs.Add(listItem);
                }
            }

            // This pops the "populationLevelMobs" key in both branches, returning to the def's
            // node before the id is read.
            dic.Pop();

            child = dic.Push(m_id_scr_i);
            m_id = new XorInt(child.intValue, ctx);
            dic.Pop();
            if (dic.TryPush(m_compatibleVersion_scr_i))
            {
                child = dic;
                m_compatibleVersion = new XorInt(child.intValue, ctx);
                dic.Pop();
            }
        }
    }
}
