/*
 * A scroll list entry that holds a BuildingModel, passes it to UseAction when OnUse fires, and
 * narrows horizontally while scrolling. ScrollStart tweens an angle that ScrollStartValueTo turns
 * into the x scale. ScrollFinish stops that tween and restores full width.
 */
using UnityEngine;
using static Scroller;
using President.Models;
using System;

public class UseItemTab : ScrollObject 
{
    public tk2dSprite Image;
    public UIAnimationParameter Animation;  
    public Action<BuildingModel> UseAction;
    
    private BuildingModel _data;
    public BuildingModel Data
    {
        get { return _data; }
        set
        {
            _data = value;
        }
    }

    private void OnUse()
    {
        if (this.UseAction != null)
        {
            UseAction(this.Data);
        }
    }

    public override void ScrollStart()
    {
        // The x scale goes from sin(π/2) = 1 toward sin(π/3) ≈ 0.87 over 0.5 s.
        iTween.ValueTo(this.gameObject,iTween.Hash("from",Mathf.PI*0.5f,"to",Mathf.PI/3f,"time",0.5,"easeType",iTween.EaseType.easeOutBack,"onUpdate","ScrollStartValueTo"));
    }
    public void ScrollStartValueTo(float value)
    {
        Vector3 local = transform.localScale;
        local.x = Mathf.Sin(value);
        transform.localScale = local;
    }

    public override void ScrollFinish()
    {
        iTween.Stop(gameObject);
        iTween.ScaleTo(this.gameObject,iTween.Hash("x",1,"time",0.7));
    }
    
    public override void Scrolling()
    {
        
    }


	void Start ()
    {
        this.Animation.Play(this.gameObject);
	}
}
