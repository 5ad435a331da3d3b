/*
 * Plays a panel's foreground animation as a coroutine by sampling a tree of animation components
 * at elapsed times and then running a completion callback. GetTotalDuration takes the longest
 * duration anywhere in the tree, and Play samples every child until that time has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace President.Views
{
	static class IAnimationComponentExtensions
	{
		/// <summary>
		/// Recursive maximum over the tree: children ending at 0.5 and 0.4 seconds under a root of
		/// 0 give 0.5.
		/// </summary>
		public static float GetTotalDuration( this IAnimationComponent anim )
		{
			float duration = anim.GetDuration();

			foreach( var child in anim.GetChildren() )
			{
				var sub = child.GetTotalDuration();
				if( duration < sub ) duration = sub;
			}

			return duration;
		}
	}

	public class PanelAnimationApplier : IAnimationComponent
	{
		private System.Action m_callback;
		private List<IAnimationComponent> m_children = new List<IAnimationComponent>();

		public PanelAnimationApplier( Panel panel , PanelAnimation anim , Action callback )
		{
			// With no animation there are no children, so the duration is 0 and Play only waits
			// its frames before the callback.
			if( anim != null )
			{
				m_children.Add( new PanelAnimationParametersApplier( panel , panel.Foreground.transform , anim.Foreground ) );
			}
			m_callback = callback;
		}

		float IAnimationComponent.GetDuration()
		{
			return 0f;
		}

		IEnumerable<IAnimationComponent> IAnimationComponent.GetChildren()
		{
			return m_children;
		}

		public IEnumerator Play()
		{
			var duration = this.GetTotalDuration();

			this.Sample( 0f );
			yield return 0;
			yield return 0;

			// The start time is taken after the two waiting frames, so those frames do not use up
			// animation time.
			var startAt = Time.time;
			this.Sample( 0f );
			yield return 0;

			while( Time.time - startAt < duration )
			{
				this.Sample( Time.time - startAt );
				yield return 0;
			}

			// A final sample at the full duration makes every child land on its end state even if
			// the last loop frame fell short.
			this.Sample( duration );
			yield return 0;

			m_callback.SafeInvoke();
		}

		public void Sample( float time )
		{
			m_children.ForEach( x => x.Sample( time ) );
		}
	}
}
