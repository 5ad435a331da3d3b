/*
 * Animates an item icon that pops out where the item was gained and flies to a goal marker, then
 * pulses that marker and destroys itself. SetupGrid and SetupUI convert the start point into UI
 * camera world space and pass it to SetupImpl, which picks one of three paths. Rare items curve to
 * a focus point above screen center and then on to the marker. Grid pickups bounce under simulated
 * gravity in Update before tweening in, and UI pickups tween straight in after a delay. Later
 * steps run through iTween callbacks looked up by method-name string, so renaming those methods
 * breaks the chain.
 */
using System;
using UnityEngine;

public class GettingItemIcon : MonoBehaviour
{
    [SerializeField]
    protected President.TransformMarkerRetriever GoalMarker = null;

    protected Transform m_goalMaker;

    [SerializeField]
    protected GameObject sprite;

    [SerializeField]
    protected string SoundName;

    [SerializeField]
    protected tk2dTextMesh num;

    [SerializeField]
    protected GameObject halo;

    [SerializeField]
    protected GameObject kirakira;

    [SerializeField]
    protected GameObject getAnimation;

    [SerializeField]
    protected ParticleSystem star = null;

    /// <summary>
    /// The spawn point; its y is the floor the bouncing icon rebounds from.
    /// </summary>
    private Vector3 m_startPos = Vector3.zero;

    private Vector3 m_velocity = Vector3.up;

    private Vector3 m_endPos = Vector3.zero;

    private float m_rotZ;

    private float m_omegaZ;

    private bool m_isSetup;

    /// <summary>
    /// True only when the item is rare and the goal marker is valid; while it is set, Update leaves
    /// all movement to iTween.
    /// </summary>
    private bool m_isRare;

    private bool m_isSRare;

    private bool m_isGet;

    /// <summary>
    /// Counts floor hits: 0 before the first, 1 after it, and 2 once the icon is heading to the
    /// goal, which also stops the physics in Update.
    /// </summary>
    private int m_boundCount;

    public GameObject Sprite
    {
        get { return this.sprite; }
    }

    public GameObject Halo
    {
        get { return this.halo; }
    }

    public GameObject Kirakira
    {
        get { return this.kirakira; }
    }

    /// <summary>
    /// マーカーをセットする
    /// </summary>
    public void SetMarker(President.TransformMarkerRetriever marker)
    {
        this.GoalMarker = marker;
    }

    public void SetupGrid(President.Grid.GridCamera gridCamera, Vector3 pos, int count, bool isRare, bool isGet, bool isSRare)
    {
        this.transform.localPosition = new Vector3(0, 0, -150);
        // 現在表示しているグリッドのワールド座標を取得
        Vector2 v = gridCamera.WorldToScreen(pos);
        // The UI camera maps the grid's screen point back into UI world space, so the icon appears
        // over the grid cell.
        Vector3 screenPos = President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(v);
        screenPos.z = this.transform.position.z;
        // Non-rare grid pickups always take the bounce path.
        this.SetupImpl(screenPos, count, isRare, false, isGet, isSRare);
    }

    public void SetupUI(Camera startCamera, Vector3 pos, int count, bool isRare, bool isSRare,bool activateBoundAnim=false)
    {
        this.transform.localPosition = new Vector3(0, 0, -150);
        // Without a start camera the UI camera itself projects the point, so the round trip keeps
        // it in UI space.
        Vector3 screenPos = 
            startCamera != null 
            ? startCamera.WorldToScreenPoint(pos)
            : President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.WorldToScreenPoint(pos);
        screenPos = President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(screenPos);
        screenPos.z = this.transform.position.z;
        // isUI is the inverse of activateBoundAnim. By default the icon tweens straight to the
        // goal, and passing true makes it bounce first. UI pickups never show the get animation.
        SetupImpl(screenPos, count, isRare, !activateBoundAnim, false, isSRare);
    }

    private Vector3 GetFocusPos()
    {
        // Viewport point (0.5, 0.65) is centered horizontally and a little above the middle; rare
        // icons pause there.
        Vector3 result = President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ViewportToWorldPoint(new Vector3(0.5f, 0.65f, 0));
        result.z = this.transform.position.z;
        return result;
    }

    private void SetupImpl(Vector3 screenPos, int count, bool isRare, bool isUI, bool isGet, bool isSRare)
    {
        // A rare item with no valid goal marker falls back to the normal path.
        this.m_isRare = isRare && this.GoalMarker.isValid;
        this.m_isSRare = isSRare;
        this.m_isGet = isGet;
        this.m_startPos = screenPos;
        this.transform.position = screenPos;
        this.sprite.SetActive(true);
        this.kirakira.SetActive(true);
        if (count > 1)
        {
            this.num.gameObject.SetActive(true);
            this.num.text = count.ToString();
        }
        else
        {
            this.num.gameObject.SetActive(false);
        }
        if (this.GoalMarker.isValid)
        {
            this.m_endPos = this.GoalMarker.transform.position;
            this.m_endPos.z = this.transform.position.z;
            this.m_goalMaker = this.GoalMarker.transform;
        }
        if (isRare && this.GoalMarker.isValid)
        {
            this.halo.SetActive(true);
            this.halo.transform.localScale = Vector3.zero;
            Singleton<SoundManager>.Instance.PlaySE(this.SoundName, -1f, 0f, false);
            Vector3 focusPos = this.GetFocusPos();
            // The bends move x faster than y, so the icon first slides sideways and then rises.
            // Example: from (0, 0) to a focus at (100, 200), earlyBend is (50, 20) and lateBend is
            // (90, 100).
            Vector3 earlyBend = new Vector3(Mathf.Lerp(screenPos.x, focusPos.x, 0.5f), Mathf.Lerp(screenPos.y, focusPos.y, 0.1f), this.transform.position.z);
            Vector3 lateBend = new Vector3(Mathf.Lerp(screenPos.x, focusPos.x, 0.9f), Mathf.Lerp(screenPos.y, focusPos.y, 0.5f), this.transform.position.z);
            Vector3[] path = new Vector3[]
            {
                screenPos, earlyBend,
                lateBend,
                focusPos
            };
            iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
                {
                    "path",
                    path,
                    "time",
                    1.25f,
                    "easetype",
                    iTween.EaseType.easeInOutQuad,
                    "oncomplete",
                    "OnCompleteFocus"
                }));
            
            this.transform.localScale = Vector3.zero;
            iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
            {
                "scale",
                Vector3.one,
                "time",
                0.5f,
                "easetype",
                iTween.EaseType.easeOutBack
            }));
        }
        else
        {
            this.halo.SetActive(false);
            if (!isUI)
            {
                // Launches upward with a random tilt of up to 10 degrees either way and a speed of
                // 400 to 600 units per second, spinning at -360 degrees per second until the first
                // bounce.
                this.m_velocity = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-10f, 10f)) * this.m_velocity * UnityEngine.Random.Range(400f, 600f);
                this.m_omegaZ = -360f;
            }
            else
            {
                // A count of 2 keeps Update from applying gravity while the delayed tween runs.
                this.m_boundCount = 2;
                this.MoveToStrage(1f);
            }
        }
        this.m_isSetup = true;
    }
    
    protected void Update()
    {
        if (!this.m_isSetup)
        {
            return;
        }
        if (this.m_isRare)
        {
            return;
        }
        if (this.m_boundCount != 2)
        {
            // Gravity is 9.8 scaled by 100, i.e. 980 units per second squared.
            this.m_velocity += new Vector3(0, -9.8f, 0) * 100f * Time.deltaTime;
            this.transform.position += this.m_velocity * Time.deltaTime;
            this.m_rotZ += this.m_omegaZ * Time.deltaTime;
            this.Sprite.transform.rotation = Quaternion.Euler(0, 0, this.m_rotZ);
            Vector3 vector = this.transform.position;
            // Falling below the start height counts as hitting the floor: the icon is clamped back
            // to it and its vertical speed is reversed at 80%, so hitting at -500 rebounds at 400.
            if (vector.y < this.m_startPos.y)
            {
                this.transform.position = new Vector3(this.transform.position.x, this.m_startPos.y, this.transform.position.z);
                var v = this.m_velocity;
                v.y *= -0.8f;
                m_velocity = v;
                // The first bounce stops the spin and squares the sprite up. The second starts the
                // flight to the goal with no delay, and the count of 2 then ends the physics.
                if (this.m_boundCount == 0)
                {
                    this.m_omegaZ = 0f;
                    this.m_rotZ = 0f;
                    this.Sprite.transform.rotation = Quaternion.identity;
                }
                else if (this.m_boundCount == 1)
                {
                    this.MoveToStrage(0f);
                }
                this.m_boundCount++;
            }
        }
    }

    private void MoveToStrage(float delay)
    {
        // Moves to the goal over 0.5 seconds while shrinking to half size, both after the given
        // delay; OnCompleteMove fires on arrival.
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
            {
                "position",
                this.m_endPos,
                "time",
                0.5f,
                "delay",
                delay,
                "easetype",
                iTween.EaseType.easeInCubic,
                "oncomplete",
                "OnCompleteMove"
            }));
        iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
            {
                "scale",
                Vector3.one * 0.5f,
                "time",
                0.5f,
                "delay",
                delay,
                "easetype",
                iTween.EaseType.easeInCubic
                
            }));
    }

    protected void OnCompleteMove()
    {
        // On arrival the sound plays again and the sprite and count label hide. A 0.25 second
        // value tween then pulses the goal marker before the object is destroyed.
        Singleton<SoundManager>.Instance.PlaySE(this.SoundName, -1f, 0f, false);
        this.sprite.SetActive(false);
        this.num.gameObject.SetActive(false);
        iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
            {
                "from",
                0f,
                "to",
                1f,
                "time",
                0.25f,
                "easetype",
                iTween.EaseType.easeOutQuint,
                "onupdate",
                "OnUpdateStrageScale",
                "oncomplete",
                "OnCompleteStrageScale"
            }));
    }

    protected void OnUpdateStrageScale(float value)
    {
        if (this.m_goalMaker != null)
        {
            // Scales the marker's parent by 1 - 0.4 sin(2πv): it shrinks to 0.6 at v = 0.25,
            // returns to 1 at 0.5, swells to 1.4 at 0.75 and ends at 1.
            m_goalMaker.parent.transform.localScale = Vector3.one * (1f - 0.4f * Mathf.Sin(2.0f * Mathf.PI * value));
        }
    }

    protected void OnCompleteStrageScale()
    {
        if (this.m_goalMaker != null)
        {
            m_goalMaker.parent.transform.localScale = Vector3.one;
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }

    protected void OnDestroyWithoutGoalMaker()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }

    protected void OnCompleteFocus()
    {
        // The icon has reached the focus point; the halo grows to twice its size over 0.5 seconds.
        Singleton<SoundManager>.Instance.PlaySE("056_e_build_ex", -1f, 0f, false);
        {
            iTween.ScaleTo(this.halo, iTween.Hash(new object[]
                {
                    "scale",
                    new Vector3(2f, 2f, 1f),
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.easeOutQuad
                }));
        }

        // Super rare icons get the star effect and an elastic swell from 1 to 1.5 times size over
        // 1.5 seconds. A 0.2 second settle back to 1 follows, and its completion calls MoveToEnd.
        if (m_isSRare)
        {
            if (this.star != null)
            {
                this.star.gameObject.SetActive(true);
            }
            iTween.ValueTo(base.gameObject, iTween.Hash(new object[] {
			"from",
			1f,
			"to",
			1.5f,
			"onupdate",
			"OnUpdateScale",
                "time",1.5f,
			"easetype",
			iTween.EaseType.easeOutElastic
			}));
            iTween.ValueTo(base.gameObject, iTween.Hash(new object[] {
			"delay",1.5f,
			"from",
			1.5f,
			"to",
			1f,
			"time",0.2f,
			"easetype",
			iTween.EaseType.linear,
			"onupdate",
			"OnUpdateScale",
			"oncomplete",
			"MoveToEnd"
			}));
        }
        else
        {
            // Other rare icons pulse gently and leave at once; MoveToEnd's own 0.5 second delay
            // provides the pause.
            iTween.ValueTo(base.gameObject, iTween.Hash(new object[] {
			"from",
			0f,
			"to",
			1f,
                "time",1f,
			"easetype",
			iTween.EaseType.easeOutQuad,
			"onupdate",
			"OnUpdateFocusScale"
			}));
            this.MoveToEnd();
        }
    }

    protected void MoveToEnd()
    {
        if (this.m_isGet)
        {
            this.getAnimation.SetActive(true);
        }
        // Reads the marker position again at departure, so the path ends where the marker is now.
        this.m_endPos = this.GoalMarker.transform.position;
        this.m_endPos.z = this.transform.position.z;
        Vector3 focusPos = this.GetFocusPos();
        Vector3 earlyBend = new Vector3(Mathf.Lerp(focusPos.x, this.m_endPos.x, 0.5f), Mathf.Lerp(focusPos.y, this.m_endPos.y, 0.1f), this.transform.position.z);
        Vector3 lateBend = new Vector3(Mathf.Lerp(focusPos.x, this.m_endPos.x, 0.9f), Mathf.Lerp(focusPos.y, this.m_endPos.y, 0.5f), this.transform.position.z);
        Vector3[] path = new Vector3[]
        {
            focusPos, earlyBend,
            lateBend,
            this.m_endPos
        };
        // The flight to the goal takes 2 seconds after a 0.5 second delay and ends in
        // OnCompleteMove, as the normal path does.
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
            {
                "path",
                path,
                "time",
                2f,
                "delay",
                0.5f,
                "easetype",
                iTween.EaseType.easeInCubic,
                "oncomplete",
                "OnCompleteMove"
            }));
        // Scale follows OnUpdateRareScale over the same window, and the halo shrinks away in step
        // with it.
        iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
            {
                "from",
                0f,
                "to",
                1f,
                "time",
                2f,
                "delay",
                0.5f,
                "easetype",
                iTween.EaseType.easeInCubic,
                "onupdate",
                "OnUpdateRareScale"
            }));
        iTween.ScaleTo(this.halo, iTween.Hash(new object[]
            {
                "scale",
                Vector3.zero,
                "time",
                2f,
                "delay",
                0.5f,
                "easetype",
                iTween.EaseType.easeInCubic
            }));
    }

    protected void OnUpdateScale(float value)
    {
        this.transform.localScale = Vector3.one * value;
    }

    protected void OnUpdateFocusScale(float value)
    {
        // Adds up to 10% along a half sine: 1 at v = 0, 1.1 at v = 0.5, and back to 1 at v = 1.
        this.transform.localScale = Vector3.one * (1f + Mathf.Sin(value * 180 * Mathf.Deg2Rad)*0.1f);
    }

    protected void OnUpdateRareScale(float value)
    {
        // The curve rises from 1 to 1.2 at midflight and then falls to 0.5, ending at the same
        // half size the normal path reaches.
        AnimationCurve ac = new AnimationCurve();
        ac.AddKey(0, 1);
        ac.AddKey(0.5f, 1.2f);
        ac.AddKey(1, 0.5f);
        this.transform.localScale = Vector3.one * ac.Evaluate(value);
    }
}
