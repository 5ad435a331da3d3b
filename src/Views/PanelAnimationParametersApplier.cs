/*
 * Turns one set of panel animation parameters into a node with one child applier for each enabled
 * effect, added in the order color, move, scale, rotation. AnimationApplier maps a time to a
 * 0-to-1 rate, using the effect's delay and duration, and passes it to the subclass's SampleImpl.
 * ColorAnimationApplier uses that rate to blend the panel's color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using President.Tweening;

namespace President.Views
{
	public class PanelAnimationParametersApplier : IAnimationComponent
	{
		private Panel m_panel;
		private Transform m_target;
		private List<IAnimationComponent> m_children = new List<IAnimationComponent>();

		public PanelAnimationParametersApplier( Panel panel , Transform target , PanelAnimationParameters param )
		{
			m_panel = panel;
			m_target = target;

			if( param.EnableColor )
			{
				m_children.Add( new ColorAnimationApplier().Initialize( m_panel , m_target , param ) );
			}

			if( param.EnableMove )
			{
				m_children.Add( new MoveAnimationApplier().Initialize( m_panel , m_target , param ) );
			}

			if( param.EnableScale )
			{
				m_children.Add( new ScaleAnimationApplier().Initialize( m_panel , m_target , param ) );
			}

			if( param.EnableRotation )
			{
				m_children.Add( new RotationAnimationApplier().Initialize( m_panel , m_target , param ) );
			}
		}

		float IAnimationComponent.GetDuration()
		{
			return 0f;
		}

		IEnumerable<IAnimationComponent> IAnimationComponent.GetChildren()
		{
			return m_children;
		}

		public void Sample( float time )
		{
			m_children.ForEach( x => x.Sample( time ) );
		}
	}

	public abstract class AnimationApplier : IAnimationComponent
	{
		float IAnimationComponent.GetDuration()
		{
			return this.delay + this.duration;
		}

		public AnimationApplier Initialize( Panel panel , Transform target , PanelAnimationParameters param )
		{
			m_panel = panel;
			m_target = target;
			m_param = param;
			// Converts the iTween ease type to EaseType by name, so both enums need a member with
			// the same name or Enum.Parse throws.
			m_method = ((EaseType)System.Enum.Parse( typeof( EaseType ) , this.easeType.ToString() )).ToMethod();
			return this;
		}

		public IEnumerable<IAnimationComponent> GetChildren()
		{
			return Enumerable.Empty<IAnimationComponent>();
		}

		public void Sample( float time )
		{
			// Before the delay the rate is 0, and from delay + duration on it is 1. For delay 0.2,
			// duration 0.5 and time 0.45, the eased input is (0.45 - 0.2) / 0.5 = 0.5. A zero
			// duration goes straight to 1, so there is no division by zero.
			if( time < this.delay )
			{
				this.SampleImpl( 0f );
			}
			else if ( this.delay + this.duration <= time )
			{
				this.SampleImpl( 1f );
			}
			else
			{
				this.SampleImpl( m_method( 0 , 1 , ( time - this.delay ) / this.duration ) );
			}
		}

		protected abstract void SampleImpl( float rate );

		protected abstract iTween.EaseType easeType { get; }
		protected abstract float delay { get; }
		protected abstract float duration { get; }
		protected Panel m_panel;
		protected Transform m_target;
		protected PanelAnimationParameters m_param;
		protected TweeningContext.Method m_method;
	}

	public class ColorAnimationApplier : AnimationApplier
	{
		protected override void SampleImpl( float rate )
		{
			// Color.Lerp clamps the rate to 0..1, so an ease that overshoots cannot push the color
			// past either end.
			var color = Color.Lerp( m_param.ColorFrom , m_param.ColorTo , rate );
			var colorMgr = this.m_panel.ColorManager;
			if( colorMgr )
			{
				colorMgr.color = color;
			}
			else
			{
				// Without a color manager, the color is set through the Panel on the target's
				// parent, which must exist.
				m_target.transform.parent.GetComponent<Panel>().SetGlobalColor( m_target , color );
			}
		}

		protected override iTween.EaseType easeType { get { return m_param.ColorEaseType; } }
		protected override float delay { get { return m_param.ColorDelay; } }
		protected override float duration { get { return m_param.ColorTime; } }
	}
}
