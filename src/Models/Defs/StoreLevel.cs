/*
 * Holds a single level id, serialized under "store-levelId" and exposed as an int through levelID.
 */
using UnityEngine;
using Message;

namespace President.Models.Defs
{
    public class StoreLevel
    {
        [SerializableField("store-levelId")]
        protected XorInt m_levelID ;
        
        public StoreLevel()
        {
        }
        
        public int levelID
        {
            get
            {
                return this.m_levelID;
            }
        }
    }
}
