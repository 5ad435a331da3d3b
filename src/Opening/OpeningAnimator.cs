/*
 * Scales, moves and tints an object in the opening scene according to how far the opening camera
 * has travelled past a point set on this object, and it also runs in edit mode. Each frame it
 * turns the camera's x into a blend factor. For each enabled channel it blends the local scale,
 * the local position, and the colour of the active child sprites between the From and To values.
 * The nested parameter classes are serialized so these values can be edited in the Inspector.
 */
using UnityEngine;

namespace President.Opening
{
    [ExecuteInEditMode]
    public class OpeningAnimator : MonoBehaviour
    {
        [SerializeField]
        public Vector3 BasePosition;
        [SerializeField]
        private float length;

        [System.Serializable]
        public class ColorParameter
        {
            public Color From = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            public Color To = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            public float Time;
            public float Delay;
            public iTween.EaseType EaseType = iTween.EaseType.linear;
            public bool IgnoreTimeScale;
            public bool Recursively;
        }

        public bool EnableColor;
        public ColorParameter Color;

        [System.Serializable]
        public class MoveParameter
        {
            public Vector3 From;
            public Vector3 To;
            public float Time;
            public float Delay;
            public iTween.EaseType EaseType = iTween.EaseType.linear;
            public bool IgnoreTimeScale;
        }

        public bool EnableMove;
        public MoveParameter Move;

        [System.Serializable]
        public class ScaleParameter
        {
            public Vector3 From;
            public Vector3 To;
            public float Time;
            public float Delay;
            public iTween.EaseType EaseType = iTween.EaseType.linear;
            public bool IgnoreTimeScale;
        }

        public bool EnableScale;
        public ScaleParameter Scale;

        [System.Serializable]
        public class RotationParameter
        {
            public Vector3 Amount;
            public float Time;
            public float Delay;
            public iTween.EaseType EaseType = iTween.EaseType.linear;
            public bool IgnoreTimeScale;
        }

        public bool EnableRotation;
        public RotationParameter Rotation;

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = UnityEngine.Color.blue;
            // Draws the BasePosition point in the scene view while selected; it needs a parent
            // transform.
            Gizmos.DrawSphere(transform.parent.position + BasePosition, 10);
        }

        private void Update()
        {
            // Depends on the OpeningController singleton and its camera existing, including in
            // edit mode.
            var cameraPos = OpeningController.Instance.m_camera.transform.position;
            // The factor is 0 when the camera x reaches parent x + BasePosition.x - length -
            // Screen.width/8, and 1 one length further on. Screen.width / 8 is integer division.
            // Example: parent x 0, BasePosition.x 1000, length 200 and width 800 give a start of
            // 700, so camera x 800 yields 0.5. Vector3.Lerp and Color.Lerp clamp the factor, so
            // values hold at From before that point and at To after it.
            float lerpAmount = (cameraPos.x - (transform.parent.position.x + BasePosition.x - length - Screen.width / 8)) / length;

            if (EnableScale)
                transform.localScale = Vector3.Lerp(Scale.From, Scale.To, lerpAmount);
            if (EnableMove)
                transform.localPosition = Vector3.Lerp(Move.From, Move.To, lerpAmount);
            if (EnableColor)
                foreach (var item in GetComponentsInChildren<tk2dSprite>())
                {
                    item.color = UnityEngine.Color.Lerp(Color.From, Color.To, lerpAmount);
                }
        }
    }
}
