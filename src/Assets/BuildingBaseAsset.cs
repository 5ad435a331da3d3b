/*
 * Stores a building's base mesh, prefab, balloon position and divided meshes as a Unity asset. On
 * enable it prewarms every divided mesh. On the first enable that has divided meshes, it also
 * records the lowest vertex y across them, which MinY exposes.
 */
using UnityEngine;


namespace President.Assets
{
    public class BuildingBaseAsset : ScriptableObject
    {
        [SerializeField] Mesh m_baseMesh;
        [SerializeField] BuildingPrefab m_prefab;
        [SerializeField] Vector3 m_balloonPosition;
        [SerializeField] DevidedMesh[] m_devidedMeshes;

        /// <summary>
        /// Positive infinity means "not computed yet". If every divided mesh has no vertices it
        /// stays infinite, and the next enable scans again.
        /// </summary>
        float minY = float.PositiveInfinity;

        public Mesh baseMesh
        {
            get { return m_baseMesh; }
            set { m_baseMesh = value; }
        }

        public BuildingPrefab prefab
        {
            get { return m_prefab; }
            set { m_prefab = value; }
        }

        public Vector3 balloonPosition
        {
            get { return m_balloonPosition; }
            set { m_balloonPosition = value; }
        }

        public DevidedMesh[] devidedMeshes
        {
            get { return m_devidedMeshes; }
            set { m_devidedMeshes = value; }
        }

        public float MinY
        {
            get { return minY; }
        }

        void OnEnable()
        {
            // With no divided meshes nothing is prewarmed and MinY stays at positive infinity.
            if(m_devidedMeshes == null) return;

            if(float.IsPositiveInfinity(minY)) {
                foreach(var mesh in m_devidedMeshes) {
                    mesh.Prewarm(this);

                    foreach(var vertex in mesh.vertices)
                        if(vertex.y < minY) minY = vertex.y;
                }
            } else {
                foreach(var mesh in m_devidedMeshes) {
                    mesh.Prewarm(this);
                }
            }
        }
    }
}
