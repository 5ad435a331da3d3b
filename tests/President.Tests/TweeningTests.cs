/*
 * Tests for the tweening library, run on a simulated engine loop. Each test makes a fresh owner,
 * starts tweens through an extension method, a fluent context or a position tweener, and advances
 * frames with EngineLoop.Run. It then checks the values and completions reported through
 * callbacks. The Engine collection stops these tests from running in parallel, because EngineLoop
 * state such as deltaTime is shared.
 */
using System.Collections.Generic;
using President.Tweening;
using UnityEngine;
using Xunit;

namespace President.Tests {
	[Collection("Engine")]
	public class TweeningTests {
		class Owner : MonoBehaviour { }

		static Owner NewOwner() {
			// Resetting the loop first means each test starts from a cleared engine state.
			EngineLoop.Reset();
			return new GameObject("owner").AddComponent<Owner>();
		}

		[Fact]
		public void Tween01RunsThroughTheCurveAndEndsOnTheExactEndValue() {
			var owner = NewOwner();
			var seen = new List<float>();
			var completed = false;
			owner.Tween01(0.5f, seen.Add, Methods.easeOutQuad, ctx => completed = true);
			EngineLoop.Run(60);
			Assert.True(completed);
			Assert.Equal(0f, seen[0]);
			Assert.Equal(1f, seen[seen.Count - 1]);
			// Each frame's value must be no lower than the one before.
			for (int i = 1; i < seen.Count; i++) Assert.True(seen[i] >= seen[i - 1]);
			// easeOutQuad is ahead of linear half way
			Assert.Equal(0.75f, Methods.easeOutQuad(0f, 1f, 0.5f), 4);
		}

		[Fact]
		public void PingPongRunsBackwardsOnOddPassesAndNeverCompletes() {
			var owner = NewOwner();
			var last = 0f;
			var completed = false;
			new TweeningContext<float>(owner).Value(0f, 10f).Duration(1f).OnUpdate(v => last = v)
				.Curve(Methods.linear).Loop(LoopMode.PINGPONG).OnComplete(c => completed = true).Invoke();
			// With 0.1-second frames, 14 frames make 1.4 durations. The finally block restores the
			// default step for later tests.
			EngineLoop.deltaTime = 0.1f;
			try {
				EngineLoop.Run(14);
			} finally {
				EngineLoop.deltaTime = 1f / 60f;
			}
			Assert.False(completed);
			// 1.4 durations in: the second pass runs backwards, so 0.6 of the way (6), not 0.4 (4)
			Assert.InRange(last, 5.5f, 6.5f);
		}

		[Fact]
		public void InvokedAgainOrAfterPauseATweenRunsOnceToItsEndAndAMaskedAxisStays() {
			var owner = NewOwner();
			var completed = 0;
			var context = new TweeningContext<float>(owner).Value(0f, 1f).Duration(0.5f).OnUpdate(v => { })
				.Curve(Methods.linear).OnComplete(c => completed++);
			context.Invoke();
			EngineLoop.Run(10);
			// Invoking again, pausing, then invoking once more must still give only one
			// completion.
			context.Invoke();
			context.Pause();
			context.Invoke();
			EngineLoop.Run(60);
			Assert.Equal(1, completed);

			var tweener = new GameObject("tweener").AddComponent<PositionTweener>();
			GameWorld.Wire(tweener, "m_posTo", new Vector3(10f, 10f, 0f));
			// With Y masked, the expected (11, 5, 0) from a start of (1, 5, 0) means m_posTo is
			// added to X as an offset, and Y stays at 5.
			GameWorld.Wire(tweener, "m_tweenY", false);
			tweener.transform.localPosition = new Vector3(1f, 5f, 0f);
			tweener.Play();
			EngineLoop.Run(90);
			Assert.Equal(new Vector3(11f, 5f, 0f), tweener.transform.localPosition);
		}

		[Fact]
		public void EaseTypeGivesTheMethodOfItsName() {
			// The delegate from ToMethod must give the same output as the method of the same name.
			Assert.Equal(Methods.easeInCubic(2f, 4f, 0.3f), EaseType.easeInCubic.ToMethod()(2f, 4f, 0.3f));
		}
	}
}
