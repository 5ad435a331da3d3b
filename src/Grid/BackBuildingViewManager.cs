/*
 * Drives a set of BackBuildingViewController clients, re-applying them in time-limited batches
 * from LateUpdate. A full pass is scheduled whenever isActive or hideWithoutRoad is set, or when
 * the camera has moved while active. Each frame it recomputes a screen-anchored centre point in
 * world and grid space and keeps a line instance there. The line is shown only when active and not
 * hiding.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using President.Models;

namespace President.Grid
{
    public class BackBuildingViewManager : SingletonBehaviour<BackBuildingViewManager>
    {
        [SerializeField]
        GameObject m_linePrefab;

        PrefabHolder<GameObject> m_lineInstance;

        public Vector3 centerWorldPos {
            get;
            set;
        }
        
        public Vector3 centerGridPos {
            get;
            set;
        }

        /// <summary>
        /// Camera position at the last movement-triggered pass. It is updated only while active.
        /// </summary>
        Vector3 m_lastPos;

        HashSet<BackBuildingViewController> m_clients = new HashSet<BackBuildingViewController>();

        Queue<BackBuildingViewController> m_scheduled = new Queue<BackBuildingViewController>();

        bool m_isActive = false;

        bool m_hideWithoutRoad = false;

        public bool isActive {
            get { return m_isActive; }
            // Rescheduling happens on every assignment, even when the value is unchanged.
            set {
                m_isActive = value;
                ApplyAll();
                ChangeLineState();
            }
        }

        public bool hideWithoutRoad {
            get { return m_hideWithoutRoad; }
            set {
                m_hideWithoutRoad = value;
                ApplyAll();
                ChangeLineState();
            }
        }

        void Awake() {
            m_lineInstance = new PrefabHolder<GameObject>(m_linePrefab, instance => {
                instance.transform.Setup(transform, Vector3.zero);
            });
        }

        void ChangeLineState() {
            m_lineInstance.SetActive(isActive && !hideWithoutRoad);
        }

        public void ApplyAll() {
            ScheduleApply(m_clients);
        }

        /// <summary>
        /// Manage and Unmanage apply the client immediately, outside the batched queue.
        /// </summary>
        public void Manage(BackBuildingViewController client) {
            m_clients.Add(client);
            Apply(client);
        }

        public void Unmanage(BackBuildingViewController client) {
            m_clients.Remove(client);
            Apply(client);
        }

        /// <summary>
        /// Clearing first means a new pass replaces any unprocessed remainder instead of queueing
        /// clients twice.
        /// </summary>
        void ScheduleApply(IEnumerable<BackBuildingViewController> source) {
            m_scheduled.Clear();
            foreach (var controller in source) {
                m_scheduled.Enqueue(controller);
            }
        }

        void ProcessScheduled() {
            // The loop stops once the timer reports it is no longer valid. Clients still queued
            // wait for the next LateUpdate.
            DispatchingTimer timer = new DispatchingTimer(8 * 0.001f, 1);
            while(m_scheduled.Count > 0 && timer.IsValid) {
                var client = m_scheduled.Dequeue();
                client.Apply();
            }
        }

        void LateUpdate() {
            // The queue is processed before movement is checked, so a pass scheduled in this frame
            // starts running in the next one.
            ProcessScheduled();

            UpdateCenterPos();

            Vector3 nowPos = GridCamera.Instance.transform.position;
            if (m_lastPos != nowPos && isActive) {
                ApplyAll();
                m_lastPos = nowPos;
            }

            if (m_lineInstance.instance) {
                Vector3 linePos = centerWorldPos;
                linePos.z = GridCamera.Instance.transform.position.z + 100f;
                m_lineInstance.instance.transform.position = linePos;
            }
        }

        void UpdateCenterPos() {
            // Anchors the point at half the width and a fifth of the height. On 1920x1080 that is
            // (960,216).
            Vector2 screenPos = new Vector2(Screen.width * 0.5f, Screen.height * 0.2f);
            centerWorldPos = (Vector3)GridCamera.Instance.ScreenToWorld(screenPos);
            centerGridPos = GridFacade.WorldToGrid(centerWorldPos);
        }

        void Apply(BackBuildingViewController controller) {
            controller.Apply();
        }
    }
}
