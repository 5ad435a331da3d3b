/*
 * Shows one trouble banner at a time for the fire, disease and crime happenings that
 * TroubleInfoController tracks. Start builds a type-to-object lookup from the serialized list,
 * hides every banner and registers OnEvent with the controller. Every 3 seconds, Update calls
 * UpdateInfo. UpdateInfo first shows an end banner for one queued recovery; otherwise it rotates
 * through the kinds that still have affected buildings, or hides everything when none do. The Go
 * handlers close the banner, move the camera to one affected building, remove that building from
 * the controller's collection and select it a frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Grid {
    // トラブルインフォ
    public class TroubleInfo : MonoBehaviour {

        // =============================================================================

        // インフォータイプ
        public enum InfoType {
            /// <summary>
            /// NONE is -1 so that (NONE + 1) % 3 in UpdateInfo starts the rotation at index 0,
            /// fire.
            /// </summary>
            NONE = -1,
            /// <summary>
            /// The start values 0 to 2 double as indexes into hasTrouble in UpdateInfo and must
            /// keep its fire, disease, crime order.
            /// </summary>
            FIRE_START = 0,
            DISEASE_START,
            CRIME_START,
            CAT_START,

            /// <summary>
            /// UpdateInfo treats any current type at or above 1000 as an end banner to clear on the
            /// next tick.
            /// </summary>
            FIRE_END = 1000,
            DISEASE_END,
            CRIME_END,
            CAT_END,
        }

        [SerializeField] // インフォーオブジェクト
        List<InfoObject> objects;

        // 時刻更新量
        private float updateTime = 0f;

        // カレントオブジェクト
        private GameObject currentObject = null;

        // トラブルインフォーコントローラー
        private TroubleInfoController troubleInfo;

        // きたないが・・・
        private int goIndex = 0;

        /// <summary>
        /// A dequeued recovery whose kind has no entry here still uses up that tick but shows
        /// nothing.
        /// </summary>
        private Dictionary<HappeningType, InfoType> troubleEndInfoMap = new Dictionary<HappeningType, InfoType>()
        {
            { HappeningType.FIRE, InfoType.FIRE_END },
            { HappeningType.DISEASE, InfoType.DISEASE_END },
            { HappeningType.CRIME, InfoType.CRIME_END }
        };

        // カレントインフォタイプ
        private InfoType currentType = InfoType.NONE;

        /// <summary>
        /// Add throws on a duplicate type, and SetInfo and CloseInfo throw for a type with no entry
        /// in the serialized list.
        /// </summary>
        private Dictionary<InfoType, GameObject> infoObjects = new Dictionary<InfoType, GameObject>();

        // =============================================

        void Start() {
            foreach (InfoObject o in objects) {
                this.infoObjects.Add(o.type, o.obj);
                o.obj.SetActive(false);
            }
            this.troubleInfo = GridFacade.Instance.GetComponent<TroubleInfoController>();
            // Assignment replaces any handler set earlier rather than adding to it.
            this.troubleInfo.OnEvent = OnEvent;
        }

        void Update() {
            // updateTime starts at 0, so the first refresh comes once Time.time passes 3; OnEvent
            // resets updateTime, which restarts the wait.
            if (Time.time - this.updateTime > 3) {
                this.updateTime = Time.time;
                UpdateInfo();
            }
        }

        void UpdateInfo() {
            // Recoveries take priority: each tick consumes at most one, so two queued recoveries
            // fill two ticks before the rotation resumes.
            if (this.troubleInfo.recoverHappenings.Count > 0)
            {
                var recover = this.troubleInfo.recoverHappenings.Dequeue();
                if (troubleEndInfoMap.ContainsKey(recover))
                {
                    SetInfo(troubleEndInfoMap[recover]);
                }
                return;
            }

            bool[] hasTrouble = new bool[] { this.troubleInfo.happendModels[HappeningType.FIRE].Count > 0, 
                this.troubleInfo.happendModels[HappeningType.DISEASE].Count > 0, 
                this.troubleInfo.happendModels[HappeningType.CRIME].Count > 0
            };
            if (!hasTrouble[0] && !hasTrouble[1] && !hasTrouble[2]) {
                this.currentType = InfoType.NONE;
                if (this.currentObject != null) {
                    this.currentObject.SetActive(false);
                }
                return;
            }
            // An end banner lasts one tick; resetting to NONE makes the rotation below restart at
            // fire.
            if ((int)this.currentType >= 1000)
            {
                this.currentType = InfoType.NONE;
                if (this.currentObject != null)
                {
                    this.currentObject.SetActive(false);
                }
            }
            // The search starts at the kind after the current one. For example, current
            // CRIME_START (2) gives p = 0 and checks fire, disease, crime. If only the current
            // kind is active, the loop comes back to it and shows it again.
            int p = ((int)this.currentType + 1) % 3;
            int i = p;
            do {
                if (hasTrouble[i]) {
                    this.SetInfo((InfoType)(i - 1 + 1));
                    return;
                }
                i = (i + 1) % 3;
            } while (p != i);
        }

        void OnEvent() {
            // An end type compares at or above FIRE_END, so this forces a refresh only when a
            // recovery is waiting and no end banner is showing; both checks may run in one call.
            if (InfoType.FIRE_END > this.currentType && this.troubleInfo.recoverHappenings.Count > 0)
            {
                this.updateTime = Time.time;
                this.UpdateInfo();
            }
            if (this.currentType == InfoType.NONE) {
                this.updateTime = Time.time;
                this.UpdateInfo();
            }
        }

        // インフォを設定する
        private void SetInfo(InfoType type) {
            if (this.currentObject != null) {
                this.currentObject.SetActive(false);
            }
            this.currentType = type;
            this.currentObject = this.infoObjects[type];

            // Lowers the banner 50 local units when Session.current.isTeamMulti is set.
            this.currentObject.transform.SetLocalY(President.Models.Session.current.isTeamMulti ? -50 : 0);
            this.currentObject.SetActive(true);
            this.goIndex = 0;
        }

        private void CloseInfo(InfoType type)
        {
            if (this.currentObject != null)
            {
                this.currentObject.SetActive(false);
            }
            // Recording an end type makes the next UpdateInfo hide it and restart the rotation at
            // fire.
            this.currentType = type;
            this.currentObject = this.infoObjects[type];

            this.currentObject.SetActive(false);
            this.goIndex = 0;
        }

        // 火事GO待ち
        private void OnFireGo() {
            this.CloseInfo(InfoType.FIRE_END);
            var fires = this.troubleInfo.happendModels[HappeningType.FIRE];
            if (fires.Count == 0)
            {
                return;
            }
            // ToList takes a snapshot before the collection is changed below. The index wraps with
            // the count: for example, goIndex 4 with 3 fires picks index 1.
            var buildingModel = fires.ToList()[this.goIndex %  fires.Count];

            var building = GridFacade.Instance.Retrieve(buildingModel);
            if (building != null)
            {
                GridCamera.Instance.MoveTo(building, 1f, Tweening.Methods.easeOutCubic);
            }
            // Once removed, the building no longer counts toward hasTrouble, so the banner stops
            // when every fire has been visited.
            this.troubleInfo.happendModels[HappeningType.FIRE].Remove(buildingModel);

            SelectBuilding(buildingModel);

            this.goIndex++;
        }
        private void OnDeseaseGo() {
            this.CloseInfo(InfoType.DISEASE_END);
            var deseases = this.troubleInfo.happendModels[HappeningType.DISEASE];
            if (deseases.Count == 0)
            {
                return;
            }
            var buildingModel = deseases.ToList()[this.goIndex %  deseases.Count];

            var building = GridFacade.Instance.Retrieve(buildingModel);
            if (building != null)
            {
                GridCamera.Instance.MoveTo(building, 1f, Tweening.Methods.easeOutCubic);
            }
            this.troubleInfo.happendModels[HappeningType.DISEASE].Remove(buildingModel);

            SelectBuilding(buildingModel);

            this.goIndex++;
        }
        private void OnCrimeGo() {
            this.CloseInfo(InfoType.CRIME_END);
            var crimes = this.troubleInfo.happendModels[HappeningType.CRIME];
            if (crimes.Count == 0)
            {
                return;
            }
            var buildingModel = crimes.ToList()[this.goIndex %  crimes.Count];

            var building = GridFacade.Instance.Retrieve(buildingModel);
            if (building != null)
            {
                GridCamera.Instance.MoveTo(building, 1f, Tweening.Methods.easeOutCubic);
            }
            this.troubleInfo.happendModels[HappeningType.CRIME].Remove(buildingModel);

            SelectBuilding(buildingModel);

            this.goIndex++;
        }

        void SelectBuilding(Models.BuildingModel b)
        {
            StartCoroutine(_SelectBuilding(b));
        }

        IEnumerator _SelectBuilding(Models.BuildingModel b)
        {
            // Selection waits one frame and looks the building up again, passing whatever Retrieve
            // returns at that point.
            yield return 0;
            var building = GridFacade.Instance.Retrieve(b);
            GridInput.Instance.SelectBuilding(building);
        }

        // インフォーオブジェクト
        [System.Serializable]
        private class InfoObject {
            public InfoType type;
            public GameObject obj;
        }
    }
}
