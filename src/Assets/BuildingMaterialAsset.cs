/*
 * Keeps a texture as an asset and, in play mode only, builds a runtime material from it on enable
 * and destroys that material on disable. Textures named with the "CB_rd" prefix get the road
 * shader.
 */
using UnityEngine;


namespace President.Assets
{
    public class BuildingMaterialAsset : ScriptableObject
    {
        [SerializeField] Texture2D m_texture;
        Material m_material;

        public Texture2D texture
        {
            get { return m_texture; }
            set { m_texture = value; }
        }

        public Material material
        {
            get { return m_material; }
        }

        void OnEnable()
        {
            if(Application.isPlaying) {
                var shader = Shader.Find(texture.name.StartsWith("CB_rd") ? "President/GridSpriteRoad" : "President/GridSprite");
                m_material = new Material(shader);
                m_material.SetColor("_Color", Color.white);
                m_material.mainTexture = texture;
            }
        }

        void OnDisable()
        {
            // Play mode allows a deferred Destroy; in edit mode DestroyImmediate is used, and only
            // when a material exists.
            if(Application.isPlaying) {
                Destroy(m_material);
            } else if(m_material) {
                DestroyImmediate(m_material);
            }
        }
    }
}
