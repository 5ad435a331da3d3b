/*
 * Subclasses of AnimationApplier that feed it one group of settings from the shared m_param,
 * either move, scale or rotation; each returns that group's ease type, delay and duration.
 */
using UnityEngine;

namespace President.Views
{
	/// <summary>
    /// 移動アニメーション挙動
    /// </summary>
	public class MoveAnimationApplier : AnimationApplier
	{
		protected override void SampleImpl(float rate)
		{
			// Linear blend with no clamping of rate: MoveFrom (0,0,0), MoveTo (10,0,0) and rate
			// 0.3 give (3,0,0).
			m_target.transform.localPosition = m_param.MoveFrom + (m_param.MoveTo - m_param.MoveFrom)*rate;
		}

		protected override iTween.EaseType easeType
		{
			get{ return m_param.MoveEaseType; }
		}

		protected override float delay
		{
			get{ return m_param.MoveDelay; }
		}
		protected override float duration
		{
			get{ return m_param.MoveTime; }
		}
	}

	/// <summary>
    /// サイズアニメーション挙動
    /// </summary>
	public class ScaleAnimationApplier : AnimationApplier
	{
		protected override void SampleImpl(float rate)
		{
			// Same blend for localScale, e.g. ScaleFrom (1,1,1) to ScaleTo (2,2,2) at rate 0.5
			// gives (1.5,1.5,1.5).
			m_target.transform.localScale = m_param.ScaleFrom + (m_param.ScaleTo - m_param.ScaleFrom)*rate;
		}

		protected override iTween.EaseType easeType
		{
			get{ return m_param.ScaleEaseType; }
		}

		protected override float delay
		{
			get{ return m_param.ScaleDelay; }
		}
		
		protected override float duration
		{
			get{ return m_param.ScaleTime; }
		}
	}

	/// <summary>
    /// 回転アニメーション挙動
    /// </summary>
	public class RotationAnimationApplier : AnimationApplier
	{
		protected override void SampleImpl(float rate)
		{
		}

		protected override iTween.EaseType easeType
		{
			get{ return m_param.RotationEaseType; }
		}

		protected override float delay
		{
			get{ return m_param.RotationDelay; }
		}
		
		protected override float duration
		{
			get{ return m_param.RotationTime; }
		}
	}
}
