/*
 * Adds an affected range, read from the "range" key, to the base happening data for its
 * subclasses.
 */
using UnityEngine;
using Message;

namespace President.Models.Defs
{
    public abstract class RangedHappeningDef : HappeningDef
    {
        [SerializableField("range", "影響範囲")]
        protected XorInt m_range ;
        
        protected RangedHappeningDef()
        {
        }
    }
}
