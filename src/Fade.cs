/*
 * Draws a full-screen fade over the scene, together with tips, a loading label and progress bars,
 * and shows a connecting overlay. It has two ways to cover and uncover the screen. Out() fades the
 * sprite's alpha from 0 to 1 and In() fades it back. OutOnPlane slides a transport sprite onto the
 * screen and locks UI and input, and the next In() slides the sprite off and unlocks them. The
 * camera's enabled flag shows whether the overlay is visible. Progress comes from a queue of
 * IProgressable sources that Update drains each frame into either the large bar or the mini bar.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using President.Grid;

namespace President
{
	// fadein fadeoutでは 色を全画面に塗る機能 設定読み込み待ち受け機能 を提供
	public class Fade : SingletonBehaviour<Fade>
	{
		/// <summary>
		/// Length in seconds of the alpha tween run by _ValueFromTo.
		/// </summary>
		const float Duration = 0.5f;
		
		[SerializeField] tk2dBaseSprite m_sprite;	// フェードイン, フェードアウト時に表示するスプライト
		[SerializeField] LoadingRoot m_loading;
		[SerializeField] Views.TipsRoot m_tips;
		[SerializeField] tk2dSprite m_airPlane;
		
		[SerializeField] GameObject progressRoot;
		[SerializeField] GameObject progressBarRoot;
		[SerializeField] GameObject progressBar;
		[SerializeField] Renderer progressRenderer;
		
		[SerializeField] GameObject miniProgressRoot;
		[SerializeField] GameObject miniProgressBar;
		[SerializeField] Renderer miniProgressRenderer;
		[SerializeField] tk2dTextMesh miniProgressPercent;
		[SerializeField] tk2dTextMesh miniProgressCount;
		
		[SerializeField] TextMesh loadingLabel;
		
		/// <summary>
		/// The active* fields point at either the large bar or the mini bar. ActiveProgressBar and
		/// ActiveMiniProgressBar switch them; in large mode the percent and count fields are null,
		/// so no text is drawn.
		/// </summary>
		GameObject activeProgressRoot;
		GameObject activeProgressBar;
		Material activeProgressMaterial;
		tk2dTextMesh activeProgressPercent;
		tk2dTextMesh activeProgressCount;
		/// <summary>
		/// Update shows the head of this queue and dequeues it once its value reaches 1, so sources
		/// are shown one after another in order.
		/// </summary>
		Queue<IProgressable> progresses = new Queue<IProgressable>();
		int currentProgressCount;
		/// <summary>
		/// A value of 0 hides the "current/all" count text in UpdateProgressBar.
		/// </summary>
		int allProgressCount;
		/// <summary>
		/// Bar width captured in Awake; Update scales it by the screen's aspect ratio.
		/// </summary>
		float baseProgressX = 1;
		
		Vector3 m_airPlaneDefaultPos = Vector3.zero;
		Vector2 progressOffset = new Vector2(0, 0);
		
		bool isPlaneValid;
		/// <summary>
		/// Set false while the plane is entering or leaving; _In waits on it before finishing.
		/// </summary>
		bool isPlaneComplete;
		bool isRightMovePlane;
		/// <summary>
		/// Tells Update to draw one full bar frame when a mini-bar queue is replaced mid-load.
		/// </summary>
		bool progressesReplaced;
		
		static Logger logger = new Logger("fade");
		
		public void SetColor(Color c)
		{
			m_sprite.color = c;
		}
		
		public LoadingRoot LoadingRoot
		{
			get { return m_loading; }
		}
		
		public bool isEnabled
		{
			get { return camera.enabled; }
		}

		public bool IsPlaneValid
		{
			get { return isPlaneValid; }
		}		
		public bool IsPlaneComplete
		{
			get { return isPlaneComplete; }
		}
		
		public bool IsActivatedTips
		{
			get {
				return m_tips.gameObject.activeInHierarchy;
			}
		}
		
		void Awake()
		{
			// The lock's callback reads isLocked, so the connecting overlay follows the lock state
			// whenever it changes.
			VisibleConnectingLock = new Locker( () => SetVisibleConnecting(VisibleConnectingLock.isLocked)	);
			// The default position is stored so that plane entry keeps its original y and z.
			m_airPlaneDefaultPos = m_airPlane.transform.localPosition;
			baseProgressX = progressBarRoot.transform.localScale.x;
		}
		
		public void InImmediate()
		{
			// Hides everything at once with no tween, the reverse of OutImmediate.
			this.camera.enabled = false;
			
			m_sprite.gameObject.SetActive(false);
			m_loading.Label.gameObject.SetActive(false);
			SetAlpha(0);
			HideProgressBar();
			SetString(GameString.GetString(Message.Common_msg.LOADING_CONNECTING));
		}
		
		public YieldInstruction In()
		{
			this.camera.enabled = true;
			// In plane mode the fade sprite stays hidden and the plane flies off, and
			// RemoveAirPlane's completion sets isPlaneComplete back to true. In plain mode the
			// flag is set at once, so only the alpha fade is waited on.
			if (isPlaneValid) {
				m_sprite.gameObject.SetActive (false);
				m_tips.gameObject.SetActive(false);
				isPlaneComplete = false;
				RemoveAirPlane ();
				
			} else {
				m_sprite.gameObject.SetActive(true);
				m_tips.gameObject.SetActive(true);
				isPlaneComplete = true;
				HideProgressBar ();
			}
			return StartCoroutine (_In ());
		}
		
		IEnumerator _In ()
		{
			var completed = false;
			In (() => completed = true);
			while (!completed || !isPlaneComplete)  yield return new WaitForEndOfFrame();
			SetString (GameString.GetString(Message.Common_msg.LOADING_CONNECTING));
			OnCompleteFadeIn ();
		}
		
		public void In(System.Action callback)
		{
			this.camera.enabled = true;
			// Alpha goes from 1 to 0, which reveals the scene.
			ValueFromTo(1, 0, callback);
		}
		
		void OnCompleteFadeIn()
		{
			// Runs after In() finishes: disables the camera, hides the overlay parts and restores
			// the default screen-effect depth.
			this.camera.enabled = false;
			m_sprite.gameObject.SetActive(false);
			m_loading.Label.gameObject.SetActive(false);
			HideTips();
			GridCamera.Instance.ScreenEffect.SetDepthDefault ();
		}
		
		public void OutImmediate(bool withTips = true)
		{
			this.camera.enabled = true;
			// Clears plane mode, so a later In() fades normally instead of waiting for a plane
			// exit.
			isPlaneValid = false;
			m_sprite.gameObject.SetActive(true);
			m_loading.Label.gameObject.SetActive(true);
			if (withTips) {
				m_tips.gameObject.SetActive (true);
				m_tips.Viewer.transform.localPosition = new Vector3 (0, 50, 100);
				// Alpha is set at once to fully opaque, with no tween.
				SetAlpha (1.0f);
				ShowTips ();
			}else {
				SetAlpha (1.0f);
				HideTips ();
			}
		}
		
		void Out(System.Action callback)
		{
			this.camera.enabled = true;
			ValueFromTo(0, 1, callback);
		}
		
		public YieldInstruction Out()
		{
			this.camera.enabled = true;
			isPlaneValid = false;
			// Marked complete now, so the next In() only waits for the alpha fade.
			isPlaneComplete = true;
			m_airPlane.gameObject.SetActive (false);
			progressRoot.SetActive (false);
			m_tips.gameObject.SetActive (true);
			m_tips.Viewer.transform.localPosition = new Vector3 (0, 50, 100);
			m_sprite.gameObject.SetActive(true);
			ShowTips ();
			GridCamera.Instance.ScreenEffect.SetDepthDefault ();
			return StartCoroutine(_Out());
		}
		
		IEnumerator _Out()
		{
			var completed = false;
			Out(() => completed = true);
			while (!completed) yield return new WaitForEndOfFrame();
		}
		
		/// <summary>
		/// Loads the transport sprite asset by name and waits until it is loaded. It then runs the
		/// plane fade-out and releases the holder only after that fade has finished.
		/// </summary>
		public IEnumerator OutOnPlane(bool isRight, IProgressable progress, string transportationName)
		{
			SpriteRepresentation sprite = SpriteRepresentation.Common(transportationName);
			AssetHolder holder = null;
			sprite.Load(x => holder = x);
			
			yield return UnityUtils.WaitUntil (this, () => holder != null);
			yield return OutOnPlane (isRight, progress, sprite);
			holder.RequestRelease ("default");
		}
		
		public YieldInstruction OutOnPlane(bool isRight, IProgressable progress, SpriteRepresentation transportation)
		{
			// Plane mode always uses the large bar with exactly one progress source.
			progresses.Clear ();
			progresses.Enqueue (progress);
			this.camera.enabled = true;
			isPlaneValid = true;
			m_airPlane.gameObject.SetActive (true);
			if (transportation != null) m_airPlane.SetSprite (transportation);
			isPlaneComplete = false;
			isRightMovePlane = isRight;
			m_sprite.gameObject.SetActive(false);
			m_loading.gameObject.SetActive(false);
			ActiveProgressBar();
			// UI and input stay locked until OnCompleteAirPlaneRemove runs, so a later In() is
			// needed to unlock them.
			President.Views.PanelManager.Instance.IsForcedBlur = true;
			GridCamera.Instance.ScreenEffect.SetDepthFront ();
			GameUI.Instance.Lock();
			GridInput.Instance.Lock ();
			// The plane starts 12 units off-screen on the side it enters from. The 180-degree turn
			// about y mirrors it for leftward flight.
			if (isRightMovePlane) {
				m_airPlane.transform.localRotation = Quaternion.Euler (0, 0, 0);
				m_airPlane.transform.localPosition = new Vector3 (-12f, m_airPlaneDefaultPos.y, m_airPlaneDefaultPos.z);
			}else {
				m_airPlane.transform.localRotation = Quaternion.Euler (0, 180,0);
				m_airPlane.transform.localPosition = new Vector3 (12f, m_airPlaneDefaultPos.y, m_airPlaneDefaultPos.z);
			}
			m_tips.gameObject.SetActive (false);
			// iTween calls these handlers by name, and the value goes from 0 to 1 over 1 second.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "easetype", iTween.EaseType.easeOutQuad,"onupdate", "OnUpdateAirPlaneEnter", "oncomplete", "OnCompleteAirPlaneEnter"));
			// The returned instruction ends when the 0.5 s alpha fade ends, before the 1 s plane
			// entry has finished.
			return StartCoroutine(_Out());
		}
		
		public void SetString(string text)
		{
			loadingLabel.text = text;
		}
		
		public void SetProgress(IProgressable progress)
		{
			// If the mini bar is showing unfinished work, Update first shows it as full for one
			// frame before the new source takes over.
			if (activeProgressRoot != null && activeProgressRoot == miniProgressRoot && progresses.Count > 0) progressesReplaced = true;
			
			progresses.Clear ();
			progresses.Enqueue (progress);
			allProgressCount = 0;
			ActiveMiniProgressBar ();
			if (activeProgressCount) activeProgressCount.gameObject.SetActive (false);
			// Update is called directly so the bar is drawn in the same frame, not on the next
			// one.
			Update ();
		}

		public void SetProgress(IProgressable[] progresses)
		{
			if (activeProgressRoot != null && activeProgressRoot == miniProgressRoot && this.progresses.Count > 0) progressesReplaced = true;
			
			currentProgressCount = 1;
			allProgressCount = progresses.Length;
			// Sources are shown in array order. With an empty array no bar is activated, and
			// Update hides any bar still active.
			this.progresses = new Queue<IProgressable>(progresses);
			
			if (progresses.Length > 0) {
				ActiveMiniProgressBar();
				 // The "n/m" count is only shown when there is more than one source.
				 if (activeProgressCount) activeProgressCount.gameObject.SetActive (allProgressCount > 1);
				Update();
			}
		}
		
		void ActiveProgressBar()
		{
			miniProgressRoot.SetActive(false);
			
			activeProgressRoot = progressRoot;
			activeProgressBar = progressBar;
			activeProgressMaterial = progressRenderer.material;
			activeProgressPercent = null;
			activeProgressCount = null;
			
			activeProgressRoot.SetActive(true);
		}
		
		void ActiveMiniProgressBar()
		{
			progressRoot.SetActive(false);
			
			activeProgressRoot = miniProgressRoot;
			activeProgressBar = miniProgressBar;
			activeProgressMaterial = miniProgressRenderer.material;
			activeProgressPercent = miniProgressPercent;
			activeProgressCount = miniProgressCount;
			
			activeProgressRoot.SetActive(true);
		}
		
		void HideProgressBar()
		{
			if (activeProgressRoot != null) activeProgressRoot.SetActive(false);
			// A null activeProgressBar stops Update from drawing or hiding any bar.
			activeProgressBar = null;
		}
		
		public void HideTips()
		{
			m_tips.gameObject.SetActive(false);
		}
		
		void OnUpdateAirPlaneEnter (float value)
		{
			if (isRightMovePlane) {
				// x = (1 - value) * -12, so value 0 gives -12, 0.5 gives -6 and 1 gives 0, the
				// screen centre.
				m_airPlane.transform.localPosition = new Vector3 ((1 - value) * -12.0f, m_airPlane.transform.localPosition.y, m_airPlane.transform.localPosition.z);
			}else { 
				m_airPlane.transform.localPosition = new Vector3 ((1 - value) * 12.0f, m_airPlane.transform.localPosition.y, m_airPlane.transform.localPosition.z);
			}
		}
		
		void OnCompleteAirPlaneEnter ()
		{
			isPlaneComplete = true;
			iTween.StopByName (m_airPlane.gameObject, "AirPlaneFloating");
			// A named looping bob of 0.2 units, so RemoveAirPlane can stop it by name.
			iTween.MoveAdd (m_airPlane.gameObject, iTween.Hash ("name", "AirPlaneFloating",  "y", 0.2f, "islocal", true, "time", 0.8f, "easetype", iTween.EaseType.easeInOutQuad, "looptype", iTween.LoopType.pingPong));
		}
		
		void RemoveAirPlane ()
		{
			iTween.StopByName (m_airPlane.gameObject, "AirPlaneFloating");
			iTween.ValueTo(gameObject, iTween.Hash("name", "AirPlaneFloating", "from", 0f, "to", 1f, "time", 1f, "easetype", iTween.EaseType.easeInQuad,"onupdate", "OnUpdateAirPlaneRemove", "oncomplete", "OnCompleteAirPlaneRemove"));
		}
		
		void OnUpdateAirPlaneRemove (float value)
		{
			if (isRightMovePlane) {
				// x = value * 12 for rightward flight, so 0 moves to 12, off the far side.
				m_airPlane.transform.localPosition = new Vector3 (value * 12.0f, m_airPlane.transform.localPosition.y, m_airPlane.transform.localPosition.z);
			} else {
				m_airPlane.transform.localPosition = new Vector3 (value * -12.0f, m_airPlane.transform.localPosition.y, m_airPlane.transform.localPosition.z);
			}
		}
		
		void OnCompleteAirPlaneRemove ()
		{
			// This releases the wait in _In and undoes the locks taken in OutOnPlane.
			isPlaneComplete = true;
			m_airPlane.gameObject.SetActive (false);
			HideProgressBar ();
			President.Views.PanelManager.Instance.IsForcedBlur = false;
			GridInput.Instance.Unlock();
			GameUI.Instance.Unlock();
		}
		
		void ValueFromTo(float from, float to, System.Action callback)
		{
			StartCoroutine(_ValueFromTo(from, to, callback));
		}
		
		IEnumerator _ValueFromTo(float from, float to, System.Action callback)
		{
			m_loading.Label.gameObject.SetActive(true);
			if (m_tips != null) {
				m_tips.gameObject.SetActive (false);
			}

			// Alpha is lerped by elapsed time; from 1 to 0 at 0.25 s gives 0.5. The loop stops
			// before t reaches 1, so the final SetAlpha(to) sets the exact end value before the
			// callback runs once.
			var startAt = Time.time;
			SetAlpha(from);
			
			while (Time.time - startAt < Duration) {
				SetAlpha(Mathf.Lerp(from, to, (Time.time - startAt) / Duration));
				yield return 0;
			}
			SetAlpha(to);
			callback();
			
		}
		
		void ShowTips()
		{
			m_tips.Viewer.Set();
		}
		
		void SetAlpha(float alpha)
		{
			var color = m_sprite.color;
			m_sprite.color = new Color(color.r, color.g, color.b, alpha);
			// Tips and the loading view fade along with the sprite.
			m_tips.SetAlpha(alpha);
			
			m_loading.SetAlpha(alpha);
		}	
		
		public Locker VisibleConnectingLock
		{
			get; private set;
		}
		
		public void SetVisibleConnecting(bool isVisible)
		{
			// When shown, the overlay is opaque but without the fade sprite. When hidden, the
			// camera is off and the sprite is turned back on for the next fade.
			if(isVisible)
			{
				this.camera.enabled = true;
				m_sprite.gameObject.SetActive(false);
				m_loading.gameObject.SetActive(true);
				m_loading.Label.gameObject.SetActive(true);
				SingletonBehaviour<ConnectingView>.Instance.Apply(0.0f);
				
				HideTips();
				SetAlpha(1.0f);
			}
			else
			{
				this.camera.enabled = false;
				m_loading.gameObject.SetActive(false);
				m_loading.Label.gameObject.SetActive(false);
				m_sprite.gameObject.SetActive(true);
				SingletonBehaviour<ConnectingView>.Instance.Apply(1.0f);
			}
		}
		
		void Update()
		{
			// The replaced-queue frame draws a full bar and returns early, so the queue is not
			// advanced that frame.
			if (progressesReplaced) {
				progressesReplaced = false;
				if (activeProgressBar != null) {
					UpdateProgressBar(1.0f);
					return;
				}
			}
			
			if (progresses.Count > 0 && activeProgressBar != null) {
				var progress = progresses.Peek();
				UpdateProgressBar(progress.value);
				// Once the head source reaches 1, the counter moves on and the next source is
				// drawn on the following frame.
				if (progress.value >= 1.0f) {
					currentProgressCount++;
					progresses.Dequeue();
				}
			}else if (activeProgressBar != null) HideProgressBar();
			if(progressBarRoot != null) {
				// Screen aspect is compared with 16:9. On a 4:3 screen, 1.333 / 1.778 = 0.75, so
				// the bar is 0.75 times its base width.
				float baseX = 16 / 9.0f;
				float windowX = Screen.width / (float)Screen.height;
				progressBarRoot.transform.localScale = new Vector3 (baseProgressX * (windowX / baseX), progressBarRoot.transform.localScale.y, progressBarRoot.transform.localScale.z);
			}
		}
		
		void UpdateProgressBar(float progress)
		{
			activeProgressBar.transform.localScale = new Vector3(progress, 1, 1);
			// The percent is rounded: 0.456 becomes "46%".
			if (activeProgressPercent != null) activeProgressPercent.text = Mathf.RoundToInt(progress * 100) + "%";
			progressOffset.x += Time.deltaTime * 2.5f; 
			// The offset scrolls 2.5 units per second and is wrapped to stay within 0 to 1.
			if (progressOffset.x > 1.0f) progressOffset.x -= Mathf.Floor (progressOffset.x);
			
			// Texture repeats grow with the fill, so the tiling density stays the same: at 0.5 the
			// half-length bar shows 10 repeats.
			var mainTextureScaleX = 20 * progress;
			
			activeProgressMaterial.mainTextureScale = new Vector2 (mainTextureScaleX, 1);
			activeProgressMaterial.mainTextureOffset = progressOffset;
			
			if (allProgressCount > 0 && activeProgressCount) activeProgressCount.text = currentProgressCount + "/" + allProgressCount;
		}
	}
}
