/*
 * Opens the market panel for one building behind a TV-style screen transition, and plays the
 * transition in reverse on close. Proc waits half a second, sizes the monitor frame, switches the
 * rendering plane to a noise shader and tweens the frame in. It then creates the view model and
 * panel and raises the effect camera's depth. Close, raised by the view model, hides the panel,
 * tweens the frame out, restores the plane and the depth, and enters InGameState. The game UI
 * stays locked from entry until leave.
 */
using System.Collections;
using President.Grid;
using President.Models;
using President.Tweening;
using President.ViewModels;
using UnityEngine;

namespace President.App.MainStates
{
	/// <summary>
	/// Market sell state.
	/// 物件売却ダイアログに関するステート
	/// </summary>
	public class MarketSellState : PlayingState
	{
		BuildingModel m_build;
		BasicPanel m_panel;
		MarketViewModel m_viewModel;

		/// <summary>
		/// Initializes a new instance of the <see cref="MarketSellState"/> class.
		/// </summary>
		public MarketSellState()
		{
		}

		/// <summary>
		/// Setup the specified build.
		/// </summary>
		/// <param name="build">Build.</param>
		public void Setup(BuildingModel build)
		{
			m_build = build;
		}

		/// <inheritdoc/>
		protected override void EnterImpl ()
		{
			GameUI.Instance.Lock();

			StartCoroutine( Proc() );
		}

		/// <inheritdoc/>
		protected override void LeaveImpl ()
		{
			GameUI.Instance.Unlock();
		}
		
		private IEnumerator Proc()
		{
			yield return new WaitForSeconds(0.5f);

			var renderPlane = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.RenderingPlane;
			var framePlane = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.MonitorFramePlane;
			var endScale = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.GetPlaneScale();

			framePlane.SetActive(true);
			framePlane.transform.localScale = new Vector3(endScale.x, endScale.y, 1.0f);
			framePlane.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 1.0f * 1.0f));
			renderPlane.renderer.material.shader = Shader.Find("Custom/ScreenEffect/StartTVNoise");

			// The plane is zeroed before the tween starts.
			renderPlane.transform.localScale = Vector3.zero; // ここで書かないと下でがたっとなるかも
			
			float value = 0;
			this.Tween01(0.3f, (float v) =>
			             {
								value = v;

			                 // As v goes from 0 to 1, the frame shrinks from 2 units beyond
			                 // endScale down to endScale. For example, it is endScale.x + 1 at v =
			                 // 0.5. Meanwhile the plane color fades from transparent white to
			                 // transparent black.
			                 framePlane.transform.localScale = new Vector3(endScale.x + (1.0f - value) * 2.0f , endScale.y + (1.0f - value) * 2.0f ,1);
								var color = Color.Lerp(new Color(1, 1, 1, 0) , new Color(0, 0, 0, 0) , value);
								renderPlane.renderer.material.SetColor("_Color", color);
			             }
			);

			// value is shared with the tween callback, so this polls once per frame until the
			// tween has reported 1.
			while(value < 1f)
			{
				yield return 0;
			}

			m_viewModel = new MarketViewModel(this.facade.currentUser, m_build); // これがリストアップリクエストになっている
			m_viewModel.OnRequestClose += Close;
			m_panel = panels.Show<BasicPanel>("MarketPanel", m_viewModel);

			// This waits one frame after showing the panel before swapping the shader and hiding
			// the plane.
			yield return 0;
			renderPlane.renderer.material.shader = Shader.Find("Custom/ScreenEffect/CapturedRendering");
			renderPlane.SetActive(false);

			SingletonBehaviour<GridCamera>.Instance.ScreenEffect.camera.depth = 2.0f;

		}


		/// <summary>
		/// Close this instance.
		/// </summary>
		protected void Close()
		{
			StartCoroutine(CloseProc());
		}
		
		private IEnumerator CloseProc()
		{
			var renderPlane = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.RenderingPlane;
			var framePlane = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.MonitorFramePlane;
			var endScale = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.GetPlaneScale();


			m_panel.Hide();
			yield return new WaitForSeconds(0.2f); // 時間調整しやすいように外にだしておいたがあんま良くない


			float value = 0;
			this.Tween01(0.3f, (float v) =>
			             {
								value = v;
								// This is the reverse of the opening tween: the frame grows from
								// endScale to 2 units beyond it.
								framePlane.transform.localScale = new Vector3(endScale.x + value * 2.0f , endScale.y + value * 2.0f ,1);
			             }
			);
			// Waiting 0.15 seconds, half the 0.3 second tween, means the frame is hidden midway,
			// at about one unit beyond endScale.
			yield return new WaitForSeconds(0.15f);

			framePlane.SetActive(false);
			renderPlane.SetActive(true);

			SingletonBehaviour<GridCamera>.Instance.ScreenEffect.camera.depth = 0.0005f;
			yield return new WaitForSeconds(0.3f);

 			Enter<InGameState>();
		}
	}
}
