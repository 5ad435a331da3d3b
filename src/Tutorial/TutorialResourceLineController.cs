using UnityEngine;

namespace President.Tutorial {
    /// <summary>
    /// The tutorial's electricity and water lines at the four corners of a building: upper-left,
    /// upper-right, bottom-left and bottom-right.
    /// </summary>
    public class TutorialResourceLineController : MonoBehaviour {
        [SerializeField]
        GameObject m_electricityUl;
        [SerializeField]
        GameObject m_electricityUr;
        [SerializeField]
        GameObject m_electricityBl;
        [SerializeField]
        GameObject m_electricityBr;
        [SerializeField]
        GameObject m_waterUl;
        [SerializeField]
        GameObject m_waterUr;
        [SerializeField]
        GameObject m_waterBl;
        [SerializeField]
        GameObject m_waterBr;

        public void SetElectricity(bool ul, bool ur, bool bl, bool br) {
            Set(m_electricityUl, ul);
            Set(m_electricityUr, ur);
            Set(m_electricityBl, bl);
            Set(m_electricityBr, br);
        }

        public void SetWater(bool ul, bool ur, bool bl, bool br) {
            Set(m_waterUl, ul);
            Set(m_waterUr, ur);
            Set(m_waterBl, bl);
            Set(m_waterBr, br);
        }

        // A building without a line at some corner has nothing to switch there.
        static void Set(GameObject line, bool active) {
            if (line != null) {
                line.SetActive(active);
            }
        }
    }
}
