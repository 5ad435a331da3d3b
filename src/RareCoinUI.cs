/*
 * Steers this object's particles into a goal marker on the UI layer. Each LateUpdate moves fresh
 * particles into UI camera space and blends every particle toward the goal and the screen center
 * by curves over its age. It also places one shared rare effect on them and removes it when none
 * remain. When particles expire, the marker's scale-up animation restarts with a sound.
 */
using UnityEngine;

public class RareCoinUI : MonoBehaviour
{
    public UnityEngine.Camera StartCamera;
    [SerializeField]
    protected Vector3 GoalOffset = Vector3.zero;

    [SerializeField]
    protected President.TransformMarkerRetriever GoalMarker = null;

    [SerializeField]
    protected UnityEngine.Animator Highlight = null;
    

    [SerializeField]
    protected string SoundName;

    [SerializeField]
    protected AnimationCurve CollectAnimation;

    [SerializeField]
    protected AnimationCurve CenteringAnimation;

    [SerializeField]
    protected AnimationCurve ScaleUpAnimation;

    [SerializeField]
    protected float ScaleUpAnimationDuration;

    [SerializeField]
    protected float MaxScale = 5.0f;

    [SerializeField]
    protected GameObject RareEffectPrefab;

    protected GameObject RareEffectInstance;

    protected ParticleSystem.Particle[] particles;

    private int m_lastCount;
    private float m_scaleTime;

    private Vector3 m_center;

    protected void Start()
    {
        // The buffer is sized to the system's maximum particle count. m_scaleTime starts at the
        // full duration, so the marker stays still until the first expiry.
        particles = new ParticleSystem.Particle[particleSystem.maxParticles];
        m_scaleTime = ScaleUpAnimationDuration;

        // The UI camera's position, captured once, is the centering target; LateUpdate gives it
        // the goal's z.
        m_center = President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.transform.position;
    }

    protected void LateUpdate()
    {
        if (!GoalMarker.isValid)
        {
            return;
        }
        int num = particleSystem.GetParticles(this.particles);
        int count = num;
        if (num == 0)
        {
            if (RareEffectInstance)
            {
                Destroy(RareEffectInstance);
            }
        }
        else
        {
            var goal = GoalMarker.transform.position + GoalOffset;
            m_center.z = goal.z;
            if (RareEffectInstance == null)
            {
                RareEffectInstance = Instantiate(RareEffectPrefab) as GameObject;
            }
            if (RareEffectInstance == null)
            {
                return;
            }
        
            for (int i = 0; i < num; i++)
            {                
                // A zero velocity marks a particle not yet handled. It is moved from StartCamera
                // space into UI space at z -1000 and given a tiny velocity so later frames skip
                // this step, and it is left out of count.
                if(particles[i].velocity == Vector3.zero)
                {
                    var pos = particles[i].position;
                    if (StartCamera != null)
                    {
                        var screenPos = StartCamera.WorldToScreenPoint(pos);
                        pos = President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(screenPos);
                        pos.z = -1000.0f;
                    }
                    particles[i].position = pos;
                    particles[i].velocity = Vector3.up * 0.01f;
                    --count;
                }
                // t is the particle's age, from 0 at birth to 1 at death; with a start lifetime of
                // 2 and 0.5 left, t is 0.75.
                float t = 1.0f - (particles[i].lifetime / particles[i].startLifetime);
                float t1 = CollectAnimation.Evaluate(t);
                particles[i].position = Vector3.Lerp(particles[i].position, goal, t1);
                float t2 = CenteringAnimation.Evaluate(t);
                particles[i].position = Vector3.Lerp(particles[i].position, m_center, t2);
                // Size grows as the particle centers: with MaxScale 5, f is 5 while t2 is 0 and 10
                // when t2 is 1; t2 also sets the effect's alpha.
                float f = (1.0f + t2) * MaxScale;
               
                particles[i].size = this.particleSystem.startSize * f;

                // The shared effect is placed on each particle in turn, so it ends the frame on
                // the last one.
                RareEffectInstance.transform.position = particles[i].position + Vector3.forward;
                RareEffectInstance.transform.localScale = Vector3.one * f;
                foreach (var sprite in RareEffectInstance.GetComponentsInChildren<tk2dBaseSprite>())
                {
                    var color = sprite.color;
                    color.a = t2;
                    sprite.color = color;
                }
                foreach(var mesh in RareEffectInstance.GetComponentsInChildren<TextMesh>())
                {
                    var color = mesh.color;
                    color.a = t2;
                    mesh.color = color;
                }
                Debug.Log("def"+t+" "+t1+" "+t2+" "+f);
            }
            this.particleSystem.SetParticles(this.particles, num);
        }
        // count leaves out particles handled for the first time this frame, so it drops when
        // particles expire. The scale-up then restarts and the sound plays. Once none remain count
        // is 0, so the last expiry also triggers.
        if(count<m_lastCount)
        {
            m_scaleTime = 0.0f;
            Singleton<SoundManager>.Instance.PlaySE(SoundName);
        }
        m_lastCount = count;
        if (m_scaleTime < ScaleUpAnimationDuration)
        {
            m_scaleTime += Time.deltaTime;
            var t = m_scaleTime >= ScaleUpAnimationDuration ? 1.0f : ScaleUpAnimation.Evaluate(m_scaleTime / ScaleUpAnimationDuration);
            GoalMarker.transform.localScale = Vector3.one * t;
        }
    }
}
