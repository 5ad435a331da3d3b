/*
 * Builds the background for an area and its neighbours from loaded prefabs and lays them out in a
 * grid around the centre. Present runs as a coroutine: it holds extra loads of every asset, then
 * builds the centre BG and then each neighbour one at a time through SetupArea and _SetupArea.
 * After all holders have arrived it drops the preloads and releases the holders. m_bgsMap outlives
 * each Present, so a BG whose offset and area id still match is reused, and any other BG at that
 * offset is destroyed. RetrieveGroundInfo reads from that same map.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

namespace President.Grid
{
    /// <summary>
    /// Keeps the background of the current area and its neighbours (up to eight), keyed by offset from the
    /// current area, and shares one material per renderer-name prefix across all of them.
    /// </summary>
    public class BGManager : SingletonBehaviour<BGManager>	
    {
        [SerializeField] Transform m_container;
        private List<BG> m_managedBGs = new List<BG>();
        private Dictionary<Vector2, BG> m_bgsMap = new Dictionary<Vector2, BG>();
        private Dictionary<string, Material> m_materialMap = new Dictionary<string, Material>();
        private List<AssetRequester> m_preloadings = new List<AssetRequester>();
        
        /// <summary>
        /// First entry of m_managedBGs, which Present fills with the centre area first. It is null
        /// from the clear at the start of Present until the centre BG is added.
        /// </summary>
        public BG current {
            get {
                if (m_managedBGs.Any()) {
                    return m_managedBGs.First();
                }
                return null;
            }
        }

		/// <summary>
		/// Copies this object's world scale and the container's rotation onto the shared
		/// render-data root, so render data reparented there in _SetupArea lines up with the
		/// container.
		/// </summary>
		void Awake() {
            SingletonBehaviour<GridFacade>.Instance.TileMapRenderDataRoot.transform.localScale = transform.lossyScale; 
            SingletonBehaviour<GridFacade>.Instance.TileMapRenderDataRoot.transform.rotation = m_container.transform.rotation;
		}

        public President.Models.IGroundInformationProvider RetrieveGroundInfo(President.Models.Defs.AreaDef area, President.Models.AreaSettingModel setting) {
            if (setting.dontUseGroundInfo) {
                return new President.Models.NullGroundInformationProvider();
            }
            
            // Keyed by offset from the current area, not by absolute position, so the lookup
            // uses area.position relative to the current area.
            var offset = current != null ? area.position - current.area.position : area.position;
            // Null when no BG is recorded at that offset. For example, current at (3,5) and area
            // at (4,5) looks up (1,0).
            return m_bgsMap.ContainsKey(offset) ? m_bgsMap[offset] : null;
        }

        /// <summary>
        /// Exceptions are logged and swallowed, so a login whose own area cannot be resolved just
        /// skips preloading.
        /// </summary>
        public void Preload(President.Models.LoginModel login) {
            try {
                Preload(login.areas.Get(login.self).def);
            } catch (Exception e) {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Each call adds one requester for the area and one per neighbour. Repeated calls
        /// accumulate, and DiscardPreload releases them all together.
        /// </summary>
        public void Preload(President.Models.Defs.AreaDef area) {
            m_preloadings.Add(new AssetRequester(area.assetLocation));

            foreach (var item in area.GetNeighborings()) {
                m_preloadings.Add(new AssetRequester(item.assetLocation));
            }
        }

        /// <summary>
        /// Present calls this only after every holder for the centre and its neighbours has
        /// arrived.
        /// </summary>
        public void DiscardPreload() {
            m_preloadings.Clear(x => x.Dispose());
        }

        public IEnumerator Present(President.Models.AreaSettingModel model, President.Models.Defs.AreaDef area, MainLoadingContext loading) {
            loading.Set(MainLoadingContext.PTStartBGManager);

            // Only the ordered list is reset. Built BGs stay in m_bgsMap so _SetupArea can reuse
            // them.
            m_managedBGs.Clear();

            // These loads run independently of SetupArea's own loads, and their callbacks may
            // arrive later. The count check further down waits for them.
            List<AssetHolder> holders = new List<AssetHolder>();
            SingletonBehaviour<AssetLoader>.Instance.LoadAsset(area.assetLocation, x => {
                holders.Add(x);    
            });
            foreach (var item in area.GetNeighborings()) {
                SingletonBehaviour<AssetLoader>.Instance.LoadAsset(item.assetLocation, x => {
                    holders.Add(x);    
                });
            }

            BG createArea = null;
            StartCoroutine(SetupArea(new Vector2(0f, 0f), area, model, x => createArea = x));
            while(createArea == null) {
                yield return new ForceYield();
            }
            m_managedBGs.Add(createArea);

            int cnt = 0;
            foreach (var item in area.GetNeighborings()) {
                createArea = null;
                // The offset is relative to the centre. For example, area (3,5) and neighbour
                // (2,5) give (-1,0).
                StartCoroutine(SetupArea(item.position - area.position, item, model, x => createArea = x));
                while(createArea == null) {
                    yield return new ForceYield();
                }
                m_managedBGs.Add(createArea);

                // Progress steps by 1/8 per neighbour, up to 7/8 with all eight; the finish mark is
                // set after the loop.
                loading.Set(MainLoadingContext.PTStartBGManager, MainLoadingContext.PTFinishBGManager, cnt / 8f);
                ++cnt;
                // Leaves a frame between neighbours so the progress update can show.
                yield return 0;
            }

            // One holder for the centre and one for each neighbour; releasing earlier could unload
            // an asset another load still needs.
            while(holders.Count < 1 + area.GetNeighborings().Count()) {
                yield return new ForceYield();
            }

            DiscardPreload();

            holders.Clear(x => x.RequestRelease());
            loading.Set(MainLoadingContext.PTFinishBGManager);
        }

        /// <summary>
        /// Turns the callback-based _SetupArea into a coroutine. It polls each frame until the BG
        /// exists and applies the model's background toggle, including to reused BGs, before
        /// reporting it.
        /// </summary>
        IEnumerator SetupArea(Vector2 pos, President.Models.Defs.AreaDef area, President.Models.AreaSettingModel model, System.Action<BG> callback) {
            BG ret = null;

            _SetupArea(pos, area, x => ret = x);

            while(ret == null) {
                yield return 0;
            }

            ret.ToggleBackground(model);
            callback(ret);
        }

        void _SetupArea(Vector2 pos, President.Models.Defs.AreaDef area, System.Action<BG> callback) {
            // Same offset and same area id means reuse. A different area at that offset is
            // destroyed and replaced.
            if (m_bgsMap.ContainsKey(pos)) {
                if (m_bgsMap[pos].area.id == area.id) {
                    callback(m_bgsMap[pos]);
                    return;
                }
                Destroy(m_bgsMap[pos].gameObject);
            }

            Debug.Log("load: " + area.resource);
            BG bg = null;
            SingletonBehaviour<AssetLoader>.Instance.LoadAsset(area.assetLocation, x => {
                bg = (GameObject.Instantiate(x.asset) as GameObject).GetComponent<BG>();
                // Offsets swap axes here. Offset (1,-1) is passed to Setup as (-50,50).
                bg.Setup(new Vector2(pos.y, pos.x) * 50f, area); 
                bg.myTransform.parent = m_container;
                // Same swap at a 63.99 spacing. Offset (1,0) sits at local (0,63.99,0).
                bg.myTransform.localPosition = new Vector3(pos.y, pos.x, 0f) * 63.99f;
                bg.myTransform.localScale = Vector3.one;
                bg.myTransform.localRotation = Quaternion.identity;
                tk2dTileMap tileMap = bg.tileMap;
                Transform renderData = tileMap.renderData.transform;
                renderData.position = tileMap.transform.position;
                renderData.rotation = tileMap.transform.rotation;
                // The scale comes from this manager, not from the tile map.
                renderData.localScale = transform.localScale;

                // Each renderer's local z is stored and flattened. The renderer is then moved
                // under render data and pushed along world z by depth times 100. A depth of 0.5
                // moves it 50 units.
                foreach (var item in bg.GetComponentsInChildren<MeshRenderer>()) {
                    var depth = item.transform.localPosition.z;
                    var flatPosition = item.transform.localPosition;
                    flatPosition.z = 0f;
                    item.transform.localPosition = flatPosition;
                    item.transform.parent = renderData;
                    item.transform.localRotation = Quaternion.identity;
                    item.transform.localScale = Vector3.one;
                    item.transform.Translate(0f, 0f, depth * 100f, Space.World);
                    var cachedShaderName = item.material.shader.name;
                    item.material.shader = Shader.Find(cachedShaderName);
                }

                // This pass covers the renderers just moved plus any already under render data.
                // Accessing material gives the renderer its own material instance.
                foreach (var item in renderData.GetComponentsInChildren<MeshRenderer>()) {
                    var cachedShaderName = item.material.shader.name;
                    item.material.shader = Shader.Find(cachedShaderName);
                    // The key is the name up to the first space, so "Ground 12" and "Ground 3"
                    // share the "Ground" material.
                    var key = item.name.Split(' ')[0];
                    if (m_materialMap.ContainsKey(key)) {
                        var t = item.sharedMaterial.mainTexture;
                        item.sharedMaterial = m_materialMap[key];
                        if (t != item.sharedMaterial.mainTexture) {
                            // The replaced texture is unloaded only when it differs from the
                            // shared material's texture.
                            Resources.UnloadAsset(t);
                        }
                    } else {
                        item.material.name = key + "_material"; // これをしないとsharedmaterialを使って置いているので他の人と共有してしまう
                        // The first renderer seen with a prefix supplies the material that later
                        // renderers with that prefix receive.
                        m_materialMap.Add(key, item.material);
                    }
                }

                renderData.parent = SingletonBehaviour<GridFacade>.Instance.TileMapRenderDataRoot.transform;
                // Overwrites any entry for a destroyed BG at this offset.
                m_bgsMap[pos] = bg;

                callback(bg);
            });
        }
    }
}
