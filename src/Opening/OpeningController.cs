/*
 * Runs a horizontally scrolling opening screen. The camera moves along a line between two points,
 * each placed half a camera width inside the start and end markers, at a fixed z. m_staticMove is
 * the distance travelled along that line. Touch drags change it directly. With no touch, a
 * decaying scroll speed keeps adding to it, with a small push forward once the speed gets slow.
 * UpdateCameraPosition then turns the clamped distance into a camera position. Buttons stay hidden
 * from Awake until ActivateButtons shows them, and StartGame saves that the opening was seen
 * before raising OnComplete.
 */
using System;
using President.App;
using President.Models;
using UnityEngine;

namespace President.Opening
{
    [ExecuteInEditMode]
    public class OpeningController : SingletonBehaviour<OpeningController>
    {
        [SerializeField]
        public Camera m_camera;

        [SerializeField]
        private Transform m_startPointSource;
        [SerializeField]
        private Transform m_endPointSource;

        [SerializeField]
        [Range(0.0f, 4000.0f)]
        public float m_staticMove = 0.0f;
        private const float SpeedMultiplier = 1.0f;

        private float m_damping = 0.99f;
        private float m_scrollStart;
        private float m_scrollSpeed = 3;
        private float m_scrollValue;

        private float cameraWidth
        {
            get
            {
                // Full visible world width of an orthographic camera: orthographicSize is half the
                // height, so size 320 at aspect 1.5 gives 960.
                return m_camera.orthographicSize * m_camera.aspect * 2;
            }
        }

        private Vector3 startPoint
        {
            get
            {
                // Offset by half a width so the camera's left edge sits on the start marker;
                // endPoint likewise puts the right edge on the end marker.
                return new Vector3(m_startPointSource.position.x + cameraWidth * 0.5f, 0, -210);
            }
        }

        private Vector3 endPoint
        {
            get
            {
                return new Vector3(m_endPointSource.position.x - cameraWidth * 0.5f, 0, -210);
            }
        }

        private float distance
        {
            get
            {
                // If this is zero, UpdateCameraPosition divides by zero.
                return (endPoint - startPoint).magnitude;
            }
        }

        /// <summary>
        /// Starts as an empty delegate, so m_onComplete() can be called with no subscribers and no
        /// null check.
        /// </summary>
        private Action m_onComplete = () => { };
        public event Action OnComplete
        {
            add
            {
                m_onComplete += value;
            }
            remove
            {
                m_onComplete -= value;
            }
        }

        private void Awake()
        {
            m_staticMove = 0;
            m_camera.transform.position = startPoint;
            // This finds only active buttons, which it then hides; ActivateButtons passes true so
            // it can find them while they are inactive.
            foreach (var button in GetComponentsInChildren<Button>())
            {
                button.gameObject.SetActive(false);
            }
        }

        public void ActivateButtons()
        {
            foreach (var button in GetComponentsInChildren<Button>(true))
            {
                button.gameObject.SetActive(true);
            }
        }

        private void Update()
        {
            UpdateMove();
            UpdateCameraPosition();
        }

        private void UpdateMove()
        {
            var touches = InputManager.touches;
            if (touches.Length > 0)
            {
                // Converts the touch x from pixels to world units: x 480 on a 960-pixel-wide
                // camera that spans 1920 units gives 960.
                var pos = touches[0].position.x / m_camera.pixelWidth * cameraWidth;

                if (touches[0].phase == TouchPhase.Began)
                {
                    m_scrollStart = pos;
                    m_scrollValue = 0;
                    m_scrollSpeed = 0;
                }
                else
                {
                    // Dragging the finger left moves the view forward, at half the finger's
                    // travel: a start of 500 and pos 480 give +10.
                    m_scrollValue = (m_scrollStart - pos) / 2;
                    // Averages this frame's delta with the previous speed, so the last drag frames
                    // set the momentum left after release.
                    m_scrollSpeed = (m_scrollSpeed + m_scrollValue) / 2;
                    m_staticMove = ClampValue(m_staticMove + m_scrollValue);
                    m_scrollStart = pos;
                }
            }
            else
            {
                // Without touch, speed decays by 1% per frame. Below a magnitude of 0.1, 0.01 is
                // added each frame so the screen drifts forward on its own.
                m_scrollSpeed *= m_damping;
                if (Mathf.Abs(m_scrollSpeed) < 0.1f)
                {
                    m_scrollSpeed += 0.01f;
                }
                // This path does not clamp, so m_staticMove can pass distance. The camera is still
                // held in range because UpdateCameraPosition clamps, and the next drag clamps the
                // stored value.
                m_staticMove += m_scrollSpeed;
            }
        }

        private float ClampValue(float f)
        {
            return Mathf.Clamp(f, 0, distance);
        }

        public void UpdateCameraPosition()
        {
            // Example: distance 2000 and m_staticMove 500 put the camera a quarter of the way from
            // startPoint to endPoint.
            m_camera.transform.position = Vector3.Lerp(startPoint, endPoint, ClampValue(m_staticMove) / distance);
        }

        private void StartGame()
        {
            var ppModel = SingletonBehaviour<Main>.Instance.playerPrefsModel;
            // The flag is saved before listeners run.
            ppModel.opening = true;
            ppModel.Save();
            m_onComplete();
        }

        public void Discard()
        {
            Destroy(gameObject);
        }
    }
}
