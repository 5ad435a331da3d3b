/*
 * Runs a capsule-machine draw scene. Balls come from a pool and are spawned into the machine in
 * proportion to each item's rate, then the player drags a lever to spin the sphere until the
 * result ball opens. Update eases the progress value every frame and, once setup is complete,
 * sends touches to ProcessWheel during ROUND_WHEEL and lets the sphere coast down during FINAL.
 * The phase moves from STARTING to ROUND_WHEEL when spawning finishes, then to FINAL when
 * ShowResult runs. OnSkip raises a flag that cuts ball spawning short, and SetupResult plus the
 * three cleanup methods build and tear down the result screen and scene objects.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President
{
	public partial class GachaManager : SingletonBehaviour<GachaManager>, IFramerateRequester, IProgressable
	{
		/// <summary>
		/// BallOffset spaces the five spawn positions around the spawn point, BallSize scales each
		/// spawned ball, and BallForce multiplies the random push applied to balls while the lever
		/// turns.
		/// </summary>
		public float BallOffset = 0.5f;
		public float BallSize = 0.4f;
		public float BallForce = 5f;

		/// <summary>
		/// GachaMaxAngularSpeed caps the degrees one touch-move can rotate the sphere.
		/// GachaSoundAngle is the accumulated drag angle needed before the spin sound plays, and
		/// GachaSoundMinDelay is the minimum number of seconds between two plays.
		/// </summary>
		public float GachaMaxAngularSpeed = 100f;
		public float GachaSoundAngle = 30;
		public float GachaSoundMinDelay = 0.4f;
		/// <summary>
		/// Collects the uncapped drag angle and is reset only when the spin sound plays. For
		/// example, moves of 12, 10 and 9 degrees reach 31, which is at least 30, so the sound
		/// plays if 0.4 s have passed since the last one.
		/// </summary>
		private float m_angleAccumulator = 0;
		private float m_lastGachaSound = 0;

		public static bool enableQuickAnim = false;

		/// <summary>
		/// True only while a model is loaded and it needs no gold.
		/// </summary>
		public bool IsTutorial {
			get { return model != null && model.needGold == 0; }
		}
		private AnimationPhase animationPhase = AnimationPhase.STARTING;

		private GachaModel model = null;
		public GachaModel Model {
			get { return model; }
		}

		private GachaDrawModel electedModel = null;
		public GachaDrawModel ElectedModel {
			get{ return electedModel; }
		}
		private GachaAll main;
		public Material BallBaseMaterial;

		private int ballSpawnCount = 0;
		private Transform ballSpawnPoint;
		private GameObject ballRoot;
		private GameObject ballSliders;
		/// <summary>
		/// diffRotation sums the absolute degrees turned by the lever and is compared with
		/// requiredRotation. currentWheelSpeed is a smoothed degrees-per-second estimate, and
		/// currentWheelDirection holds the sign of the last drag step.
		/// </summary>
		private float diffRotation = 0;
		private float currentWheelSpeed = 0;
		private float currentWheelDirection = 1.0f;
		
		private float requiredRotation;

		private Color[] ballColors = new Color[]{
			Color.blue,
			Color.green,
			Color.cyan,
		};

		/// <summary>
		/// Filled by PrepareBalls and drained by InstantiateBall, so PrepareBalls must queue at
		/// least as many balls as are spawned, otherwise Dequeue throws on an empty queue.
		/// </summary>
		private Queue<GameObject> preparedBalls = new Queue<GameObject>();
		private float baseAspect = 1f;
		
		[SerializeField] private Camera imageRenderCamera;
		public Camera ImageRenderCamera {
			get { return imageRenderCamera; }
		}

		/// <summary>
		/// Holds, for one draw item, its icon asset, the material built from it, and the balls
		/// spawned for it.
		/// </summary>
		private class GachaInfo {
			public AssetHolder iconTexture;
			public Material iconMaterial;
			public List<GameObject> ballList = new List<GameObject>();

			public GachaInfo(){
			}

			/// <summary>
			/// Needs iconTexture already loaded, and each call creates a new material from the
			/// named shader.
			/// </summary>
			public void LoadMaterial(){
				iconMaterial = new Material (Shader.Find ("Custom/Transparent No Cull"));
				iconMaterial.mainTexture = (Texture2D)iconTexture.asset;

			}
		}

		/// <summary>
		/// The enumeration order of this dictionary sets the spawn order and decides which entry
		/// ShowResult's FirstOrDefault picks.
		/// </summary>
		private Dictionary<GachaItemModel,GachaInfo> gachaInfo = new Dictionary<GachaItemModel,GachaInfo>();
		
		[SerializeField] private Camera mainCamera;
		private GameObject mainCameraAnimeObject;
		[SerializeField] private GameObject capturedImageRenderingPlane;
		[SerializeField] private Shader gachaSceneCaptureRenderingShader = null;
		
		[SerializeField] private Blur screenBlur;
		/// <summary>
		/// Set by Finish after the opening sequence and read by IsComplete.
		/// </summary>
		private bool gachaAnimationComplete = false;
		private bool leverTouched = false;
		private Vector2 lastTouchVector;
		private List<AssetHolder> adTextures = new List<AssetHolder>();
		private Material changingImage;
		private Material electedItemImage;
		private AssetHolder bannerAsset;

		private Building temporaryBuilding;
		public Building TemporaryBuilding {
			get { return temporaryBuilding; }
		}

		private float timeCounter;
		private bool isCompleteSetup = false;
		public bool IsCompleteSetup { get { return isCompleteSetup; } }
		private bool isCompleteSpawnBalls = false;
		
		private GachaResult gachaResult;
		private GameObject resultBg;

		private GameObject resultBgCameraAnimeObject;
		private Camera resultBgCamera;
		
		private GameObject getLogo;
		[SerializeField] private GameObject topAnchor;
		[SerializeField] private GameObject bottomAnchor;

		private AssetHolder assetSpecialistImage;
		
		enum AnimationPhase
		{
			STARTING,
			ROUND_WHEEL,
			FINAL
		}
		enum MeshBuildType
		{
			TRADE,
			PARK,
			PUBLIC,
			GOLD
		
		}
		enum MaterialBuildType
		{
			STANDARD,
			GOLD
		}

		/// <summary>
		/// progressValue eases toward progressValueEnd in Update and is exposed through the value
		/// property.
		/// </summary>
		private float progressValue = 0f;
		private float progressValueEnd = 0f;

		private bool isForcedSkip;
		public bool IsForcedSkip { get { return isForcedSkip; } }
		
		//道路モブ用ルート
		private GameObject roadRoot;
		private readonly List<Mob> roadMobs = new List<Mob>();
		private readonly List<GameObject> roads = new List<GameObject>();
		
		public float value {
			get {
				return progressValue;
			}
		}
		private float rouletteVelocity = 1f;
		private int rouletteDispId = 0;
		private float roulettePosition = 0f;

		public event Action OnReadyForRoll;
		public event Action OnRoll;

		IEnumerator PlayVoiceDelay(float time)
		{
			yield return new WaitForSeconds(time);
			if(isForcedSkip)
			{
				yield break;
			}
		}
		
		void Start() {

		}

		/// <summary>
		/// Returns null when the building has no active skill or the skill has no description def;
		/// otherwise it returns that def's staff.
		/// </summary>
		StaffDef GetStaffDef(int BuildingId) {
			var bd = Def<BuildingDef>.Get(BuildingId);
			if (bd.activeSkill == null) {
				return null;
			}
			if (bd.activeSkill.descDef == null) {
				return null;
			}
			return bd.activeSkill.descDef.staff;
		}

		/// <summary>
		/// Releases any previously loaded image, then loads the full image for the staff of the
		/// first elected item. The coroutine exits without touching the fade text when there is no
		/// staff or no file name.
		/// </summary>
		IEnumerator SetupSpecialistImage() {
			// アウトゲームの 3D モデルを廃止したので Full 画像を表示
			var fade = SingletonBehaviour<Fade>.Instance;
			
			if (assetSpecialistImage != null) {
				assetSpecialistImage.Release("default");
				assetSpecialistImage = null;
			}
			
			var sdef = GetStaffDef(electedModel.items[0].buildingId);
			if (sdef == null) {
				yield break;
			}
			
			string characterImagePath = sdef.effectFileName;
			if(string.IsNullOrEmpty(characterImagePath)){
				yield break;
			}

			fade.SetString(GameString.GetString(
				Message.Common_msg.LOADING_DOWNLOADING)
			);

			var isSpecialistImageLoadComplete = false;
			SpriteRepresentation.SpecialistFull(characterImagePath).Load((a) => {
				this.assetSpecialistImage = a;
				isSpecialistImageLoadComplete = true;
			});

			// Waits frame by frame for the load callback, so the coroutine never ends if the
			// callback never fires.
			while (!isSpecialistImageLoadComplete) {
				yield return null;
			}

			fade.SetString (GameString.GetString (
				Message.Common_msg.LOADING_DATALOADING)
			);
		}
		
		/// <summary>
		/// Scans every shared material under obj by name. When several materials share a name, the
		/// last one found wins.
		/// </summary>
		void SetupMaterial(GameObject obj, Texture2D electedItemTex) {
			var renderers = obj.GetComponentsInChildren<Renderer> ();
			foreach (var r in renderers) {
				var materials = r.sharedMaterials;
				foreach (var material in materials) {
					var name = material.name;
					switch (name) {
					case "mat_change":
						changingImage = material;
						break;
					case "mat_item_fix":
						electedItemImage = material;
						break;
					default:
						break;
					}
					
				}
			}
		}
		
		void Update() {
			
			// A factor of 0.5 halves the remaining gap each frame, going from 0 toward 1 as 0.5,
			// 0.75, 0.875, so the easing speed depends on frame rate.
			if (progressValue != progressValueEnd) {
				progressValue = Mathf.Lerp(progressValue, progressValueEnd, 0.5f);
			}
			
			if (!isCompleteSetup) {
				return;
			}
			
			if (animationPhase == AnimationPhase.ROUND_WHEEL) {
				ProcessWheel();
			} else if (animationPhase == AnimationPhase.FINAL) {
				// After ShowResult the speed carries the drag direction's sign, and lerping by
				// 0.05 each frame removes 5% of it, so the sphere slows down smoothly.
				main.gachaSphere.Rotate(new Vector3(currentWheelSpeed * Time.deltaTime, 0, 0));
				currentWheelSpeed = Mathf.Lerp(currentWheelSpeed, 0, 0.05f);
			}
		}
		
		/// <summary>
		/// Reads only the first touch. A touch that begins on the lever collider, matched by object
		/// name, arms the drag and records the touch's offset from the lever pivot in screen space.
		/// </summary>
		private void ProcessWheel() {
			if (InputManager.touches.Count() == 0) {
				return;
			}
			
			if (InputManager.touches[0].phase == TouchPhase.Began) {
				var worldTouchPos = InputManager.touches[0].position;
				Ray raycast = Camera.main.ScreenPointToRay(worldTouchPos);
				
				Debug.Log("Touch started");
				
				RaycastHit raycastHit;
				if (Physics.Raycast(raycast, out raycastHit)) {
					if (raycastHit.collider.gameObject.name == "gacha_kyoutai_fix:base") {
						leverTouched = true;
						
						var pivot = (Vector2) mainCamera.camera.WorldToScreenPoint(main.leverPivot.position);
						lastTouchVector = (Vector2) InputManager.touches[0].position - pivot;
						
						ballSliders.SetActive(true);
						
						Debug.Log("Got lever");
					}
				}
			}
			
			if (InputManager.touches[0].phase == TouchPhase.Moved && leverTouched) {
				OnRoll.SafeInvoke();
				var pivot = (Vector2) mainCamera.camera.WorldToScreenPoint(main.leverPivot.position);
				var touchPos = InputManager.touches[0].position;
				var currTouchVector = touchPos - pivot;
				// Vector2.Angle is unsigned, from 0 to 180 degrees, so the sign of the step is
				// taken later from the cross product.
				var touchVectorDiff = Vector2.Angle(lastTouchVector, currTouchVector);
				
				m_angleAccumulator += touchVectorDiff;
				if (m_angleAccumulator >= GachaSoundAngle && Time.time - m_lastGachaSound >= GachaSoundMinDelay){
					m_lastGachaSound = Time.time;
					m_angleAccumulator = 0;
					SoundManager.Instance.PlaySE ("198_e_bingo_spin");
				}
				
				
				// 速度制限
				touchVectorDiff = Mathf.Min(GachaMaxAngularSpeed, touchVectorDiff);
				
				// The z of the cross product of two planar vectors is negative for a clockwise
				// turn, which reverses the rotation.
				var angle = Vector3.Cross((Vector3) lastTouchVector, (Vector3) currTouchVector).z;
				if (angle < 0) {
					touchVectorDiff = -touchVectorDiff;
				}
				
				lastTouchVector = currTouchVector;
				
				main.gachaSphere.Rotate(new Vector3(touchVectorDiff, 0, 0));
				diffRotation += Mathf.Abs(touchVectorDiff);
				// Turns this frame's step into degrees per second and blends 5% of it into the
				// running speed that FINAL uses for coasting.
				currentWheelSpeed = Mathf.Lerp(currentWheelSpeed, Mathf.Abs(touchVectorDiff) / Time.deltaTime, 0.05f);
				currentWheelDirection = Mathf.Sign(touchVectorDiff);
				
				// ガチャ回しきった
				float angleToTarget = Quaternion.Angle(main.gachaSphere.transform.localRotation, Quaternion.Euler(345, 0, 0));
				if (diffRotation > requiredRotation && Mathf.Abs(angleToTarget) < 10.0f) {
					ShowResult();
				}
				
				ApplyRandomForce(touchVectorDiff);
				
				Debug.Log(string.Format("Touch moved"));
			}
			
			// Releasing or cancelling the touch disarms the lever and hides the sliders until the
			// lever is grabbed again.
			if (InputManager.touches[0].phase == TouchPhase.Ended || InputManager.touches[0].phase == TouchPhase.Canceled) {
				if (leverTouched) {
					leverTouched = false;
					ballSliders.SetActive(false);
					Debug.Log(string.Format("Touch leave"));
				}
			}
		}
		
		/// <summary>
		/// The MeshBuildType value indexes resultBallObjects, so that array must follow the TRADE,
		/// PARK, PUBLIC, GOLD order.
		/// </summary>
		void ShowResult() {
			int ballIndex = (int)GetBuildingType(electedModel.items[0]);
			main.resultBallObjects [ballIndex].SetActive (true);
			animationPhase = AnimationPhase.FINAL;
			main.CameraAnime.Play ("anim_gachaus_ballfollow");
			main.OpenAnime.gameObject.SetActive (true);
			
			main.OpenAnime.Play ();
			// Gives the coasting speed the last drag direction, so the sphere keeps turning the
			// same way in FINAL.
			currentWheelSpeed *= currentWheelDirection;
			
			var type = GetBuildingType (electedModel.items [0]);
			// Hides one random ball of the elected type from the first matching entry that still
			// has balls. A log message is the only outcome when none match.
			var key = gachaInfo.FirstOrDefault (x => GetBuildingType (x.Key) == type && x.Value.ballList.Count > 0).Value;
			if (key != null) {
				
				int idx = key.ballList.Count;
				key.ballList [UnityEngine.Random.Range (0, idx)].SetActive (false);
				
				Debug.Log (string.Format ("Deleted ball."));
			} else {
				Debug.Log (string.Format ("Ball not found."));
			}

			SoundManager.Instance.PlaySE ("199_e_bingo_open");
		}

		/// <summary>
		/// Shows the logo and road mobs, lights the scene, and after 1.5 s marks the animation
		/// complete for IsComplete.
		/// </summary>
		void OnOpenBall()
		{
			OnGet ();
			PlayGetLight();
			UnityUtils.InvokeAfterSeconds(this, 1.5f, Finish);
		}
		
		void Finish() {
			gachaAnimationComplete = true;
		}
		void PlayGetLight()
		{
			main.GetLight.SetActive (true);
		}
		void PlaySESelectLoop(){
		}
		
		/// <summary>
		/// Each random component lies in 0 to 1, so the push always points into the ball's positive
		/// local octant, and a negative intensity reverses it.
		/// </summary>
		void ApplyRandomForce(float intensity) {
			foreach (var ball in gachaInfo) {
				foreach (var obj in ball.Value.ballList) {
					Vector3 randomForce = new Vector3(
						UnityEngine.Random.value,
						UnityEngine.Random.value,
						UnityEngine.Random.value
						);
					obj.rigidbody.AddRelativeForce(randomForce.normalized * intensity * BallForce);
				}
			}
		}
		
		private void CompleteStartEffect() {
			OnReadyForRoll.SafeInvoke();
		}
		
		/// <summary>
		/// Spreads the spawning of every ball over 0.5 seconds instead of spawning one ball per
		/// frame.
		/// </summary>
		private void SpawnBalls() {
			StartCoroutine(ForwardInTime(SpawnBallCoroutine(), GetNumSpawnBalls(), 0.5f));
		}

		/// <summary>
		/// The ball count is the sum of item rates; for example, rates of 3 and 7 give 10 balls.
		/// </summary>
		private int GetNumSpawnBalls() {
			int total = 0;
			foreach (var kv in gachaInfo) {
				total += kv.Key.rate;
			}
			return total;
		}

		/// <summary>
		/// Advances e so that, by the elapsed fraction of time, total times that fraction plus one
		/// steps have run. With a total of 10 over 0.5 s, one step runs at 0 s, steps reach 6 at
		/// 0.25 s, and by 0.5 s there are 11. The 11th step runs the spawn coroutine's ending code
		/// and returns false. The loop also stops after any step once a skip is flagged.
		/// </summary>
		private IEnumerator ForwardInTime(IEnumerator e, int total, float time) {
			int current = 0;
			float start = Time.time;
			while(true) {
				float rate = Mathf.Clamp01((Time.time - start) / time);
				while(current <= (int) ((float)total * rate)) {
					if(!e.MoveNext() || isForcedSkip){
						yield break;
					}
					current++;
				}
				yield return 0;
			}
		}

		/// <summary>
		/// Picks the mesh from the item's building type and the material from its rarity.
		/// </summary>
		void SetupBall(GachaItemModel model, GameObject ball) {
			var mesh = GetMesh(model);
			ball.GetComponent<MeshFilter> ().sharedMesh = mesh;
			
			ball.GetComponent<MeshRenderer> ().sharedMaterial = GetMaterial (model);
		}
		
		Mesh GetMesh(GachaItemModel model) {
			var dispId = GetBuildingType(model);
			return main.ballMeshes[(int)dispId];
		}
		
		/// <summary>
		/// The checks run in order, so a park wins over public and over specialist rarity. The
		/// result indexes ballMeshes and resultBallObjects, which must follow the enum order.
		/// </summary>
		MeshBuildType GetBuildingType(GachaItemModel model) {
			var def = Def<BuildingDef>.Get(model.buildingId);
			if (def.type.isPark) {
				return MeshBuildType.PARK;
			}
			if (def.type.isPublic) {
				return MeshBuildType.PUBLIC;
			}
			if (model.rarityType == (int) rarityType.SPECIALIST) {
				return MeshBuildType.GOLD;
			}
			return MeshBuildType.TRADE;
		}
		
		Material GetMaterial(GachaItemModel model) {
			if (model.rarityType == (int) rarityType.SPECIALIST) {
				return main.ballMaterials[(int) MaterialBuildType.STANDARD];
			}
			return main.ballMaterials[(int) MaterialBuildType.GOLD];
		}
		
		/// <summary>
		/// Yields once after each ball so that ForwardInTime can pace spawning. Finishing the loop
		/// switches to ROUND_WHEEL, which lets Update start handling the lever.
		/// </summary>
		private IEnumerator SpawnBallCoroutine() {
			
			foreach (var item in gachaInfo) {
				int ballCount = item.Key.rate;
				Debug.Log (string.Format ("Spawning " + ballCount));

				for(int i=0;i<ballCount;i++) {
					var ball = InstantiateBall();
					
					ball.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
					var texture = ball.transform.FindChild("item_texture").GetComponent<MeshRenderer>();
					texture.sharedMaterial = item.Value.iconMaterial;
					SetupBall(item.Key, ball);
					item.Value.ballList.Add(ball);
					
					yield return 0;
				}
			}
			
			isCompleteSpawnBalls = true;
			leverTouched = false;
			animationPhase = AnimationPhase.ROUND_WHEEL;
		}
		
		/// <summary>
		/// Must run after gachaInfo is filled, because it queues exactly GetNumSpawnBalls inactive
		/// balls.
		/// </summary>
		private void PrepareBalls() {
			for(int i = 0; i < GetNumSpawnBalls(); i++) {
				var obj = (GameObject) Instantiate(Resources.Load("Gacha/Prefabs/test_ball"));
				obj.SetActive(false);
				preparedBalls.Enqueue(obj);
			}
		}
		
		/// <summary>
		/// Cycles through five positions: the centre, then plus and minus BallOffset on X, then on
		/// Z. For example, the eighth ball has a count of 7, which gives index 2, the minus-X
		/// position.
		/// </summary>
		private GameObject InstantiateBall() {
			Vector3 newPos;
			var ballSpawnPointPos = ballSpawnPoint.position;
			
			var subIdx = ballSpawnCount % 5;
			switch (subIdx) {
			case 0:
				newPos = ballSpawnPointPos;
				break;
			case 1:
				newPos = ballSpawnPointPos + new Vector3(BallOffset, 0, 0);
				break;
			case 2:
				newPos = ballSpawnPointPos + new Vector3(-BallOffset, 0, 0);
				break;
			case 3:
				newPos = ballSpawnPointPos + new Vector3(0, 0, BallOffset);
				break;
			case 4:
				newPos = ballSpawnPointPos + new Vector3(0, 0, -BallOffset);
				break;
			default:
				newPos = ballSpawnPointPos;
				break;
			}

			var obj = preparedBalls.Dequeue();
			obj.SetActive(true);
			obj.transform.position = newPos;
			obj.transform.localScale = Vector3.one * BallSize;
			obj.transform.SetParent(ballRoot.transform);
			
			ballSpawnCount++;
			
			return obj;
		}
		
		void PlaySEFinal(){
		}

		void OnGet()
		{
			getLogo.SetActive(true);
			
			//大量モブ
			foreach (var mob in roadMobs)
			{
				var rm = mob.GetComponent<GachaRoadMob>();
				rm.Disp();
			}
		}

		void OnDestroy()
		{
			Cleanup();
		}

		/// <summary>
		/// Releases the loaded assets and clears gachaInfo. Each gachaInfo entry must have an
		/// iconTexture, because every one is released.
		/// </summary>
		public void Cleanup()
		{
			if (this.electedItemImage != null) { this.electedItemImage.mainTexture = null; }
			if (this.bannerAsset != null) { this.bannerAsset.Release("default"); this.bannerAsset = null; }
			
			if (this.assetSpecialistImage!=null) {
				this.assetSpecialistImage.Release("default");
				this.assetSpecialistImage = null;
			}
			
			foreach (var a in adTextures) { a.Release("gacha"); }
			adTextures.Clear();

			foreach (var kv in this.gachaInfo)
			{
				kv.Value.iconTexture.Release("default");
			}
			this.gachaInfo.Clear();
			
			//マスター削除
			if (this.main != null)
			{
				GameObject.Destroy(this.main);
				this.main = null;
			}

		}

		
		public FramerateController.State GetRate()
		{
			return FramerateController.State.SLEEP;
		}
		
		/// <summary>
		/// Becomes false again once CleanupMain clears the camera animation object.
		/// </summary>
		public bool IsComplete()
		{
			if(mainCameraAnimeObject == null)
			{
				return false;
			}
			
			return gachaAnimationComplete;
		}
		
		/// <summary>
		/// Returns current if its name matches; otherwise it searches each descendant recursively
		/// and returns the first hit, or null when there is none.
		/// </summary>
		private static Transform SearchTransform(Transform current, string name) {
			if (current.name == name) {
				return current;
			}
			
			foreach(Transform child in current.GetComponentsInChildren<Transform>()) {
				if (child == current) {
					continue;
				}

				var result = SearchTransform(child, name);
				if (result != null) {
					return result;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Ignored before setup, after completion, or when a skip is already flagged. Otherwise it
		/// flags the skip, which ends ForwardInTime early.
		/// </summary>
		public void OnSkip()
		{
			if(IsComplete() || isForcedSkip || !isCompleteSetup)
			{
				return;
			}
			
			isForcedSkip = true;
			SoundManager.I.StopSE("199_e_bingo_open");
		}
		
		/// <summary>
		/// Needs electedItemImage and temporaryBuilding already set. The result background's camera
		/// renders into the grid camera's capture texture, and its animation events go to this
		/// object.
		/// </summary>
		public void SetupResult(Action onExit) {
			gachaResult = ((GameObject)Instantiate(Resources.Load("Common/GachaResult"))).GetComponent<GachaResult>();
			
			gachaResult.transform.parent = transform;
			gachaResult.transform.localPosition = Vector3.zero;
			gachaResult.transform.localRotation = Quaternion.identity;
			gachaResult.transform.localScale = Vector3.one;

			GachaResultPanel.SpecialistData specialistData = null;
			if (assetSpecialistImage != null) {
				var sdef = GetStaffDef(electedModel.items[0].buildingId);
				if (sdef != null) {
					specialistData = new GachaResultPanel.SpecialistData() {
						def = sdef,
						image = (Texture2D) assetSpecialistImage.asset
					};
				}
			}

			temporaryBuilding.gameObject.SetActive(true);
			gachaResult.Setup(temporaryBuilding, (Texture2D)electedItemImage.mainTexture,electedModel.items[0] , specialistData, onExit);
			
			resultBg = ((GameObject)Instantiate(Resources.Load("Gacha/Prefabs/Gacha_result_loop")));
			resultBg.transform.parent = transform;
			resultBg.transform.localPosition = Vector3.zero;
			resultBg.transform.localRotation = Quaternion.identity;
			resultBg.transform.localScale = Vector3.one;
			
			resultBgCameraAnimeObject = resultBg.transform.FindChild("gacha_camera").gameObject;
			AnimationEventListener listener = resultBgCameraAnimeObject.GetComponent<AnimationEventListener>();
			listener.SendTarget = gameObject;
			
			resultBgCamera = resultBgCameraAnimeObject.transform.FindChild("Main Camera").camera;
			MayaCameraConverter converter = resultBgCameraAnimeObject.GetComponent<MayaCameraConverter>();
			converter.TargetCamera = resultBgCamera;
			resultBgCamera.targetTexture = GridCamera.Instance.ScreenEffect.CaptureTexture;
			
			SetupMaterial(resultBg, (Texture2D)electedItemImage.mainTexture);
			
			/*---------bg---------*/
			capturedImageRenderingPlane.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			screenBlur.enabled = true;
			Shader.SetGlobalFloat("_OutlineSize", 1.3f);
		}
		
		/// <summary>
		/// Requires SetupResult to have created gachaResult first.
		/// </summary>
		public void SetupResultOnRetry(GachaModel newGachaModel, Action<GachaResultPanel> onRetry) {
			gachaResult.SetupOnRetry(newGachaModel, onRetry);
		}

		/// <summary>
		/// Nulls each reference after destroying it, so repeated calls do nothing.
		/// </summary>
		public void CleanupResult()
		{
			//最終アニメのダメ押しコピー削除
			if(resultBg != null)
			{
				Destroy (resultBg);
				resultBg = null;
			}
			
			if (this.gachaResult != null) {
				this.gachaResult.Cleanup();
				UnityEngine.GameObject.Destroy (this.gachaResult.gameObject);
				this.gachaResult = null;
			}
		}

		/// <summary>
		/// Resetting isCompleteSetup stops Update from driving the wheel, and clearing
		/// mainCameraAnimeObject makes IsComplete return false.
		/// </summary>
		public void CleanupMain()
		{
			if (SoundManager.Instance != null) {
				SoundManager.Instance.StopBGM ("1019_bgm_bingo_spin", 1);
			}
			//Get文字削除
			if (getLogo != null)
			{
				Destroy (getLogo);
				getLogo = null;
			}
			
			if (this.main != null)
			{
				GameObject.Destroy(this.main.gameObject);
				this.main = null;
			}
			
			mainCamera = null;
			mainCameraAnimeObject = null;
			isCompleteSetup = false;

			foreach (var mob in roadMobs)
			{
				Destroy(mob.gameObject);
			}
			roadMobs.Clear();
			
			if (roadRoot != null)
			{
				Destroy (roadRoot.gameObject);
				roadRoot = null;
			}
			roads.Clear();


		}
	}
}
