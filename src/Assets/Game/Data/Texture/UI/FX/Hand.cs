/*
 * Emits a burst of three particles from the assigned particle system each time Emit is called.
 */
using UnityEngine;

namespace Assets.Game.Data.Texture.UI.FX
{
    public class Hand : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem m_particle = null;

        public void Emit()
        {
            m_particle.Emit(3);
        }
    }
}
