/*
 * Serializable container that holds a raw byte array as a Unity asset.
 */
using UnityEngine;


namespace President.Assets
{
    public class BinaryAsset : ScriptableObject
    {
        [SerializeField] byte[] m_bytes;

        public byte[] bytes
        {
            get { return m_bytes; }
            set { m_bytes = value; }
        }
    }
}
