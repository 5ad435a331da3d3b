/*
 * Builds and drives one visitor character on the grid. Create instantiates a shell prefab and
 * queues a model asset request. When the holder arrives, the callback places the model under the
 * shell, wires the Animator and its event receiver, applies cloth and skin textures and records
 * default bone poses. It then invokes the caller's callback and afterwards OnCompleteLoad.
 * Afterwards MoveTo, RescuePanic and SetCapsule change behaviour by entering state components
 * through the StateManager, with targetBuildingModel carrying the destination. Taps go through
 * OnTap, and every registered requester is disposed when the object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using UnityEngine;
using President.Binders;
using President.ViewModels;
using President.Networking;
using President.Views;
using System.Linq;

using Object = UnityEngine.Object;

namespace President.Grid
{
	/// <summary>
	/// 客のコントローラ.
	/// </summary>
	public class Visitor : MonoBehaviour, ITapHandler
	{
		#region Constants

		/// <summary>
		/// Full child paths from the model root down to the hand end bones, in the form FindChild
		/// accepts, so they can be passed as parentTransformPath to AddAttachment.
		/// </summary>
		public static readonly string LeftHandPath = "chr_null/Master_control/Reference/Hips/Spine/Spine1/Spine2/LeftArm/LeftForeArm/LeftHand/LHandEnd";
		public static readonly string RightHandPath = "chr_null/Master_control/Reference/Hips/Spine/Spine1/Spine2/RightArm/RightForeArm/RightHand/RHandEnd";
		public static readonly string GiftAttachPath = "gift_loc";
		private const string SPINE2_PATH = "chr_null/Master_control/Reference/Hips/Spine/Spine1/Spine2";
	
		#endregion
		private static readonly Logger logger = new Logger ("Visitor");

		#region Events

		[SerializeField]
		private AnimationCurve ScaleUpAnimation;
		
		[SerializeField]
		private Transform m_NameTextTrans;

		/// <summary>
		/// Backing delegate for OnCompleteLoad. Create's load handler invokes it through
		/// CompleteLoad on both success and failure, but not when the shell was destroyed before
		/// the asset arrived.
		/// </summary>
		private Action m_onCompleteLoad;

		/// <summary>
		/// The accessors lock on this instance so that concurrent subscribe and unsubscribe calls
		/// cannot overwrite each other's change to the multicast delegate.
		/// </summary>
		public event Action OnCompleteLoad
		{
			add
			{
				lock (this)
				{
					m_onCompleteLoad += value;
				}
			}

			remove
			{
				lock (this)
				{
					m_onCompleteLoad -= value;
				}
			}
		}

		#endregion

		#region Members

		/// <summary>
		/// Owned requesters. Both Create and AddAttachment register theirs here, and OnDestroy
		/// disposes each one and then clears the list.
		/// </summary>
		private List<AssetRequester> m_assetRequester = new List<AssetRequester> ();
		private VisitorModel m_model;
		private MultiAssetBundleHolder m_multiHolder;
		private StateManager<Visitor> m_stateManager;
		private GameObject m_modelObject;
		private Animator m_animator;
		private VisitorBalloon m_balloon;
		private BuildingModel m_targetBuilding;

		/// <summary>
		/// プレゼント箱のオブジェクト.
		/// </summary>
		public VisitorCapsule capsuleObject;

		/// <summary>
		/// タップ時の処理を設定.
		/// </summary>
		public Action OnTap;

		/// <summary>
		/// スキンメッシュを取得するために参照する骨のパスを設定する配列.
		/// 		To access skinmesh path configuration array refer bone.
		/// </summary>
		[SerializeField]
		private BoneEntry[] m_bones;

		/// <summary>
		/// Explicit interface implementation: every tap is accepted, and filtering happens later in
		/// RequestFallDown and ThankYou.
		/// </summary>
		bool ITapHandler.RespondTo ()
		{
			return true;
		}

		#endregion

		#region Methods
		/// <summary>
		/// AssetRequesterの登録.
		/// </summary>
		/// <param name="requester">Requester.</param>
		public void AddAssetRequester (AssetRequester requester)
		{
			m_assetRequester.Add (requester);
		}

		/// <summary>
		/// Lazy iterator that yields only requesters whose holder has already arrived, so pending
		/// loads are skipped. Adding a requester while a caller is still enumerating makes the list
		/// enumerator throw.
		/// </summary>
		public IEnumerable<AssetHolder> GetHolders ()
		{
			foreach (AssetRequester req in m_assetRequester) {
				if (req.holder != null) {
					yield return req.holder;
				}
			}
		}

		/// <summary>
		/// m_NameTextTrans must be assigned in the inspector. Create hides the label immediately
		/// after instantiating the shell.
		/// </summary>
		public void SetActiveNameText (bool flag)
		{
			m_NameTextTrans.gameObject.SetActive (flag);
		}

		/// <summary>
		/// 客の情報を保持したモデルを取得.
		/// </summary>
		/// <value>The model.</value>
		public VisitorModel model {
			get { return m_model; }
			// Replaces the view model on the BindingContext, when one is present, and marks it
			// dirty so bound views refresh. Without a BindingContext only the field changes.
			set {
				m_model = value;
				BindingContext bindingContext = GetComponent<BindingContext> ();
				if (bindingContext != null) {
					bindingContext.SetViewModel (new VisitorViewModel (m_model));
					bindingContext.SetDirty ();
				}
			}
		}

		/// <summary>
		/// ステートマネージャの取得.
		/// </summary>
		/// <value>The state manager.</value>
		public StateManager<Visitor> stateManager {
			get { return m_stateManager; }
		}

		public GameObject modelObject {
			get { return m_modelObject; }
		}

		/// <summary>
		/// 内部アニメーションを取得.
		/// </summary>
		/// <value>The animator.</value>
		public Animator animator {
			// Looked up lazily under any child and cached. A null result is not stored, so an
			// access made before the model object is attached can still find the model's Animator
			// later.
			get { return m_animator ?? (m_animator = GetComponentInChildren<Animator> ()); }
		}

		/// <summary>
		/// 移動可能かどうか.
		/// </summary>
		/// <value>If set to <c>true</c> is movable.</value>
		public bool isMovable {
			// Defaults to false, and while it is false MoveTo, RescuePanic and RequestFallDown all
			// return without doing anything.
			get;
			set;
		}

		/// <summary>
		/// 吹き出しを取得.
		/// </summary>
		/// <value>The balloon.</value>
		public VisitorBalloon balloon {
			get { return m_balloon; }
		}
		/// <summary>
		/// Adds a new VisitorBalloon component to obj on each call; m_balloon keeps only the latest
		/// one.
		/// </summary>
		public void SetBalloonObject (GameObject obj)
		{
			m_balloon = obj.gameObject.AddComponent<VisitorBalloon> ();
		}
		/// <summary>
		/// 現在いる建物を取得.
		/// </summary>
		/// <value>The current building model.</value>
		public BuildingModel currentBuildingModel {
			get;
			set;
		}
		
		/// <summary>
		/// 目的の建物を取得.
		/// </summary>
		/// <value>The target building model.</value>
		public BuildingModel targetBuildingModel {
			get { return m_targetBuilding; }
			set { m_targetBuilding = value; }
		}

		/// <summary>
		/// ステートの取得
		/// </summary>
		/// <value>The current state.</value>
		public VisitorState currentState {
			// Looked up on every access, so it reflects whichever VisitorState component is on
			// this GameObject at that moment rather than a cached value.
			get { return GetComponent<VisitorState> (); }
		}

		/// <summary>
		/// プレゼント箱をセット
		/// </summary>
		/// <param name="capsulId">Capsul identifier.</param>
		public bool SetCapsule (int capsulId)
		{
			// Returns false without touching capsuleId while a capsule is already held, so a
			// second capsule cannot replace the first.
			if (m_model.hasCapsule) {
				return false;
			}

			m_model.hasCapsule = true;
			m_model.capsuleId = capsulId;
			// Assumes a BindingContext is present, unlike the model setter. The model flags are
			// updated before the hold-capsule state is entered.
			GetComponent<BindingContext> ().SetDirty ();
			stateManager.Enter<VisitorHoldCapsule> ();
			return true;
		}

		/// <summary>
		/// プレゼント箱の所持状態を開放
		/// </summary>
		public void ClearCapsule ()
		{
			// Clears only the model data and refreshes the bindings; it does not leave the current
			// state.
			m_model.hasCapsule = false;
			m_model.capsuleId = 0;
			GetComponent<BindingContext> ().SetDirty ();
		}
		#endregion

		#region Callbacks

		protected void Awake ()
		{
			// Created in Awake so the manager exists before any MoveTo, SetCapsule or tap arrives
			// after instantiation.
			m_stateManager = new StateManager<Visitor> (this);
			// Tap handlers run in subscription order: the fall-down request first, then the
			// thank-you UI.
			OnTap += RequestFallDown;
			OnTap += ThankYou;
		}

		protected void OnDestroy ()
		{
			// AssetRequesterの開放.
			foreach (AssetRequester requester in m_assetRequester) {
				requester.Dispose ();
			}

			m_assetRequester.Clear ();
		}

		/// <summary>
		/// 指定の建物まで行く
		/// </summary>
		/// <param name="target">タップされた建物.</param>
		public void MoveTo (BuildingModel target)
		{
			// Roads are never a destination, and a visitor that is not movable ignores the
			// request.
			if (target.isRoad) {
				return;
			}

			if (!isMovable) {
				return;
			}

			m_targetBuilding = target;
			stateManager.Enter<VisitorWalk> ();
		}

		/// <summary>
		/// 助けに行く
		/// </summary>
		/// <param name="panicBuilding">タップされた建物</param>
		public void RescuePanic (BuildingModel panicBuilding)
		{
			// The presence of the VisitorHelpPanic component means a rescue is already in
			// progress, so a second request is ignored.
			VisitorHelpPanic helpPanic = GetComponent<VisitorHelpPanic> ();
			if (helpPanic != null) {
				return;
			}

			if (!isMovable) {
				return;
			}

			m_targetBuilding = panicBuilding;
			stateManager.Enter<VisitorHelpPanic> ();
		}

		/// <summary>
		/// 吹き出しメッセージをセットする
		/// </summary>
		/// <param name="message">Message.</param>
		public void SetMessage (string message)
		{
			// Reuses an existing message child, or otherwise instantiates the friend social
			// manager's message prefab.
			VisitorMessage instance = GetComponentInChildren<VisitorMessage> () ??
				UnityUtils.Instantiate<VisitorMessage> (SingletonBehaviour<FriendSocialManager>.Instance.visitorMessagePrefab);
			instance.ShowMessage (transform, model.name, message);
		}

		/// <summary>
		/// 客を触った時のアニメーション
		/// </summary>
		/// <returns>The animation by tap.</returns>
		public IEnumerator ScaleAnimationByTap ()
		{
			// Runs for 0.3 seconds, scaling the model each frame by the curve value at the
			// normalised time. For example, after 0.15 s the curve is evaluated at 0.5. It
			// requires m_modelObject to be loaded.
			float timer = 0f;
			float TIME_TO_SCALED_UP_ANIM = 0.3f;
			while (timer < TIME_TO_SCALED_UP_ANIM) {
				m_modelObject.transform.localScale = Vector3.one * ScaleUpAnimation.Evaluate (timer / TIME_TO_SCALED_UP_ANIM);
				timer += Time.deltaTime;
				yield return null;
			}
			// Forces unit scale once the loop ends, so a curve that does not finish at 1 cannot
			// leave the model resized.
			m_modelObject.transform.localScale = Vector3.one;
		}
	
		/// <summary>
		/// 触った瞬間に建物が落ちるリクエスト
		/// </summary>
		public void RequestFallDown ()
		{
			// The guards are checked in order: a layer-0 animator state tagged FallDown, the
			// visitor being the current user's own, and the visitor not being movable.
			if (animator.GetCurrentAnimatorStateInfo (0).IsTag ("FallDown")) {
				return;
			}

			if (model.id == Session.current.user.id) {
				return;
			}
			if (!isMovable) {
				return;
			}
			TapReaction ();
			Session.current.user.FallDownVisitor (this);
		}

		/// <summary>
		/// ゴミを食べる処理
		/// </summary>
		/// <param name="def">Def.</param>
		public void VisitorTapGarbage (MobDef def)
		{
			// The Mob is only a carrier. After it initialises, its first child renderer named
			// "Sprite" supplies the texture that the UI shoots from the visitor's position, and
			// then the mob is destroyed inside the callback.
			Mob prefab = MobController.I.MobPrefab;
			Mob mob = Instantiate (prefab) as Mob;
			mob.transform.parent = transform;
			mob.Initialize (def, null, null, 0, (init) => {

				RoadDrivePath path1 = new RoadDrivePath (transform.position, RoadDrivePath.RoadwayPoint.BOTTOMRIGHT);
				RoadDrivePath path2 = new RoadDrivePath (transform.position, RoadDrivePath.RoadwayPoint.BOTTOMLEFT);

				// Midpoint of two roadway points, pulled 100 toward the camera. For example,
				// (0,0,0) and (10,0,0) give (5,0,-100).
				Vector3 center = (path1.GetPosition () + path2.GetPosition ()) / 2.0f;
				center.z -= 100.0f;

				mob.Roate (270.0f);
				mob.transform.position = center + GridLayer.BUILDING.ToVector ();

				foreach (MeshRenderer meshRender in mob.GetComponentsInChildren<MeshRenderer> ()) {
					if (meshRender.gameObject.name != "Sprite") {
						continue;
					}

					if (meshRender == null) {
						continue;
					}

					// Projects the visitor's world position to grid-camera screen space and then
					// into GUI-camera world space. z is zeroed before and after the conversion so
					// the point sits on the UI plane.
					Vector3 pos = GridCamera.Instance.camera.WorldToScreenPoint (transform.position);
					pos.z = 0.0f;

					pos = GameUI.Instance.GUICamera.ScreenToWorldPoint (pos);

					pos.z = 0.0f;

					GameUI.Instance.ShotGarbage ((Texture2D)meshRender.sharedMaterial.mainTexture, pos);

					// Only the first matching renderer is used.
					break;
				}

				Destroy (mob.gameObject);
			});
		}

		/// <summary>
		/// 動物を食べる処理.
		/// </summary>
		/// <param name="def">Def.</param>
		public void VisitorTapAnimal (ItemDef def)
		{
			ExpStarController.I.AddVisitorGetAnimal (transform, def.id);
		}

		protected void LateUpdate ()
		{
			// Anchors the label 35 world units above the visitor, converts it through screen space
			// into UI-camera world space and fixes z at 500. This runs every frame after movement.
			Vector2 pos = GridCamera.Instance.WorldToScreen (this.transform.position + Vector3.up * 35);
			Vector3 position = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint (pos);
			position.z = 500.0f;
			m_NameTextTrans.position = position;
		}

		/// <summary>
		/// 客を触った時の反応
		/// </summary>
		public void TapReaction ()
		{
			// The string forms are needed for StopCoroutine by name to find the running copy.
			// Stopping first restarts the scale animation instead of letting two copies fight over
			// localScale.
			StopCoroutine ("ScaleAnimationByTap");
			StartCoroutine ("ScaleAnimationByTap");
			SoundManager.Instance.PlaySE ("120_mob_tap_friend");
		}
	
		/// <summary>
		/// animationEvent受け取り用.
		/// </summary>
		/// <param name="ev">Ev.</param>
		public void OnAnimEvent (VisitorAnimationEventReceiver.AnimEvent ev)
		{
			// Only Dig is handled. The effect spawns at the model's position, and the sound is the
			// obstacle's own damage sound when the current state is VisitorDamageToObstacle, or
			// the dig sound otherwise.
			switch (ev) {
				case (VisitorAnimationEventReceiver.AnimEvent.Dig):

					CreateEffect (m_modelObject.transform.position);

				// 効果音
				var stateDamage = this.currentState as VisitorDamageToObstacle;
				if (stateDamage != null) {
					// 障害物破壊
					SoundManager.Instance.PlaySE (stateDamage.deleteItem.damageSoundName);
				} else {
					// それ以外
					SoundManager.Instance.PlaySE ("015_e_goldmine_dig");
				}
					break;
			}
		}
	
		private void CreateEffect (Vector3 position)
		{
			// The effect is chosen from the current state: VisitorHit gets the gold-mine tap
			// effect, and any other state gets the obstacle-damage effect.
			string path = (this.currentState is VisitorHit) ? "Effects/ef_goldmine_tap" : "Effects/ef_damage_obstacle";
			
			GameObject asset = (GameObject)Object.Instantiate (Resources.Load (path));
			asset.transform.parent = GridFacade.Instance.transform;
			asset.transform.position = position;
			asset.transform.rotation = Quaternion.identity;
		}

		/// <summary>
		/// 外見データ(変装用)から作成
		/// </summary>
		/// <returns>The create.</returns>
		/// <param name="passport">外見データ</param>
		/// <param name="onComplete">ロード終了後のハンドラ.</param>
		public static Visitor Create (PassportModel passport, Action<Visitor, MultiAssetBundleHolder, bool> onComplete)
		{
			// The cloth path comes from variationNum and the skin colour from skinVariationNum.
			// Black is used when the def lists no skin colours. No timeout is passed.
			VisitorPassportDef def = Def<VisitorPassportDef>.Get (passport.passportId);
			string clothResPath = VisitorPassportDef.clothTexPath (passport.variationNum);
			var skinColor = (def.skinColors.IsNullOrEmpty () == false) ? def.skinColors [passport.skinVariationNum].color : Color.black;
			return Create (def.modelPath, clothResPath, skinColor, onComplete);
		}
		
		/// <summary>
		/// 服テクスチャ持っている材質番号をもらう
		/// </summary>
		/// <returns>The cloth material index.</returns>
		public int GetClothMaterialIndex ()
		{
			SkinnedMeshRenderer smr = gameObject.GetComponentInChildren<SkinnedMeshRenderer> ();
			// The cloth slot is identified by material name: cloth is at index 0 if the first
			// material's name contains "00_chara", otherwise at index 1. Instanced material names
			// keep their original prefix, so the check still works.
			return smr.materials [0].name.Contains ("00_chara") ? 0 : 1;
		}
		
		/// <summary>
		/// 各部位の - skin テクスチャがある材質番号をもらう
		/// </summary>
		/// <returns>The skin material index.</returns>
		public int GetSkinMaterialIndex ()
		{
			int clothIndex = GetClothMaterialIndex ();
			// XOR with 1 picks the other of the two slots, so cloth at 0 gives skin at 1, and
			// cloth at 1 gives skin at 0.
			return clothIndex ^ 1;
		}
		
		/// <summary>
		/// 肌の色の装備
		/// </summary>
		/// <param name="skinColor"></param>
		public void SetSkinColor (Color skinColor)
		{
			// This is a no-op before the model loads. The length check skips meshes with fewer
			// materials than the computed index.
			if (m_modelObject == null) {
				return;
			}

			SkinnedMeshRenderer smr = m_modelObject.GetComponentInChildren<SkinnedMeshRenderer> ();
			int materialIndex = GetSkinMaterialIndex ();
			if (smr.materials.Length > materialIndex) {
				smr.materials [materialIndex].SetColor ("_Color", skinColor);
			}
		}
		
		/// <summary>
		/// 服のLOD用テクスチャをセット
		/// </summary>
		/// <param name="clothTexturePath"></param>
		public void SetClothTexture (string clothTexturePath)
		{
			if (m_modelObject == null || m_multiHolder == null) {
				return;
			}

			// The old texture is captured before replacement so it can be unloaded afterwards.
			// Unloading is skipped when the same texture is reassigned, which would otherwise
			// unload the texture now in use.
			Texture2D oldTexture = GetClothTexture ();

			SkinnedMeshRenderer smr = m_modelObject.GetComponentInChildren<SkinnedMeshRenderer> ();
			int materialIndex = GetClothMaterialIndex ();
			if (smr.materials.Length > materialIndex) {
				
				// 新しいテクスチャ
				Texture2D t = m_multiHolder.LoadAsset<Texture2D> (clothTexturePath);
				smr.materials [materialIndex].mainTexture = t;
				// 古いテクスチャは削除
				if (oldTexture != null && oldTexture != t) {
					Resources.UnloadAsset (oldTexture);
				}
			}
		}

		/// <summary>
		/// LODで変える服テクスチャをゲット
		/// </summary>
		/// <returns>The cloth texture.</returns>
		public Texture2D GetClothTexture ()
		{
			if (m_modelObject == null) {
				return null;
			}
			
			SkinnedMeshRenderer smr = m_modelObject.GetComponentInChildren<SkinnedMeshRenderer> ();
			int materialIndex = GetClothMaterialIndex ();
			return (Texture2D)smr.materials [materialIndex].mainTexture;
		}
		
		/// <summary>
		/// Instanciate a visitor.
		/// A visitor created here is not movable, this will enabled from visitor state if possible
		/// </summary>
		/// <returns>The create.</returns>
		/// <param name="modelPath">Model resources path.</param>
		/// <param name="clothTexturePath">Cloth texture path.</param>
		/// <param name="skinColor">Skin color.</param>
		/// <param name="onComplete">On succeeded to load asset.</param>
		public static Visitor Create (string modelPath, string clothTexturePath,
			Color skinColor,
			Action<Visitor, MultiAssetBundleHolder, bool> onComplete = null,
			int timeout = 0)
		{
			// Returns at once with no model. The model, the holder and the textures are filled in
			// later by the requester callback, and the timeout value is passed straight to the
			// requester.
			Visitor visitor = UnityUtils.Instantiate<Visitor> (Resources.Load ("MapCharacter/Visitor"));
			visitor.SetActiveNameText (false);
			string skinTexturePath = "00_chara_skin";
		
			// load asset for model.
			AssetLocation model = AssetLocation.MultiPrefabBundle ("Visitor", modelPath, LoadingPriority.VERY_HIGH);
			AssetRequester requester = new AssetRequester (timeout);
			// Any holder that is not a MultiAssetBundleHolder, including null, is treated as a
			// failure and reported as (null, null, true).
			requester.OnUpdateHolder += (obj) => {
				MultiAssetBundleHolder holder = obj as MultiAssetBundleHolder;
				if (holder != null) {
					// Unity's bool conversion detects a shell destroyed before the asset arrived.
					// Failure is reported, and OnCompleteLoad is not raised in that case.
					if (!visitor) {
						onComplete.SafeInvoke (null, null, true);
						return;
					}
					visitor.m_multiHolder = holder;
				
					GameObject asset = (GameObject)Object.Instantiate (holder.asset);
					asset.transform.parent = visitor.transform;
					asset.transform.localPosition = Vector3.zero;
					// The model is turned 180 degrees about the up axis relative to the shell.
					asset.transform.localRotation = Quaternion.AngleAxis (180, Vector3.up);
					visitor.m_modelObject = asset;
				
					// This first access to animator caches the Animator of the newly attached
					// model.
					Animator animator = visitor.animator;
					if (animator != null) {
						animator.runtimeAnimatorController = Resources.Load ("MapCharacter/VisitorAnim") as RuntimeAnimatorController;
						animator.applyRootMotion = true;
					}
				
					// テクスチャ
					SkinnedMeshRenderer smr = asset.GetComponentInChildren<SkinnedMeshRenderer> ();
					// 服
					if (smr != null && smr.materials.Length > 1) {
						int clothIndex = visitor.GetClothMaterialIndex ();
						int skinIndex = visitor.GetSkinMaterialIndex ();
					
						smr.materials [clothIndex].mainTexture = holder.LoadAsset<Texture2D> (clothTexturePath);
						if (smr.materials [clothIndex].mainTexture == null) {
							logger.Error ("Visitor texture is not found : " + clothTexturePath);
						}
						smr.materials [clothIndex].shader = MobController.Instance.DefaultShader;
					
						// 肌
						smr.materials [skinIndex].mainTexture = holder.LoadAsset<Texture2D> (skinTexturePath);
						if (smr.materials [skinIndex].mainTexture == null) {
							logger.Error ("Visitor texture is not found : " + skinTexturePath);
						}
						smr.materials [skinIndex].shader = MobController.Instance.DefaultShader;
						smr.materials [skinIndex].SetColor ("_Color", skinColor);


						// ２頭身モードで消したパーツを戻せるように元の骨の値を保存する
						visitor.SaveModelDefaultBones (smr);
					}
				
					// Unity delivers animation events to components on the Animator's own
					// GameObject, so the receiver is added there and forwards Dig to OnAnimEvent.
					if (animator != null) {
						VisitorAnimationEventReceiver receiver = animator.gameObject.AddComponent<VisitorAnimationEventReceiver> ();
						receiver.onEvent += visitor.OnAnimEvent;
						animator.applyRootMotion = true;
					}
				
					// On success the caller's callback runs before OnCompleteLoad subscribers.
					onComplete.SafeInvoke (visitor, holder, false);
					visitor.CompleteLoad ();
				} else {
					onComplete.SafeInvoke (null, null, true);
					visitor.CompleteLoad ();
				}
			};

			requester.asset = model;
			// Registering the requester ties its lifetime to the visitor, so OnDestroy disposes
			// it.
			visitor.AddAssetRequester (requester);
			
			return visitor;
		}
		
		private void CompleteLoad ()
		{
			this.m_onCompleteLoad.SafeInvoke ();
		}

		/// <summary>
		/// 指定したTransformからすべての子まで再帰的に回数して、
		/// 親の名前も含んだフルパスのTransform一覧を返す
		/// </summary>
		/// <returns>全Transform情報</returns>
		/// <param name="root">起点となるTransform</param>
		/// <param name="prefix">親から積み上げられたフルパス</param>
		/// <param name="ret">返却先のバッファ</param>
		private List<CTuple<string, Transform>> GetTransforms (Transform root,
			string prefix = "",
			List<CTuple<string, Transform>> ret = null)
		{
			// The top-level call, where ret is null, does not record root itself, only its
			// descendants, with paths relative to root. For example, root R → A → B yields "A" and
			// "A/B", the format that Transform.Find accepts.
			if (ret == null) {
				ret = new List<CTuple<string, Transform>> ();
				prefix = string.Empty;
			}
			else {
				prefix = (prefix == string.Empty) ? root.name : prefix + "/" + root.name;
				ret.Add (CTuple.Create (prefix, root));
			}
			
			foreach (Transform child in root) {
				GetTransforms (child, prefix, ret);
			}
			return ret;
		}

		/// <summary>
		/// モデルのデフォルトの情報を保存しておく
		/// </summary>
		/// <param name="smr"></param>
		private void SaveModelDefaultBones (SkinnedMeshRenderer smr)
		{
			// Every descendant of the skinned mesh's parent is recorded, not only the bones the
			// mesh actually uses.
			List<BoneEntry> boneList = new List<BoneEntry> ();

			// スキンの親要素から全階層的に探索し、比較しやすいようにフルパスの名前に変換して、回収する
			foreach (var transformInfo in GetTransforms (smr.transform.parent)) {
				boneList.Add (new BoneEntry
				{
					name = transformInfo.first,
					position = transformInfo.second.localPosition,
					rotation = transformInfo.second.localRotation
				});
			}

			// Replaces the serialized m_bones with the poses captured from the freshly loaded
			// model.
			m_bones = boneList.ToArray ();
		}

		/// <summary>
		/// 保存した骨の基本情報を適用する
		/// </summary>
		/// <param name="smr">Smr.</param>
		public void LoadModelDefaultBones (SkinnedMeshRenderer smr)
		{
			// スキンの親要素から指定したボーンのTransformを探す。
			// 見つかった場合は保存しておいたTransformのデータを戻す
			foreach (var boneInfo in m_bones) {
				// The path is resolved relative to the skinned mesh's parent, the same root used
				// when saving. Missing transforms are skipped, and only local position and
				// rotation are restored.
				var target = smr.transform.parent.Find (boneInfo.name);
				if (target == null) {
					continue;
				}
				target.localPosition = boneInfo.position;
				target.localRotation = boneInfo.rotation;
			}
		}

		/// <summary>
		/// Visitorにアタッチメントを付与する処理
		/// </summary>
		/// <param name="directoryPath">Directory path.</param>
		/// <param name="assetPath">Asset path.</param>
		/// <param name="parentTransformPath">Parent transform path.</param>
		/// <param name="onComplete">On complete.</param>
		public void AddAttachment (string directoryPath, string assetPath, string parentTransformPath, Action<GameObject> onComplete)
		{
			// The load runs with no timeout. If the model is not loaded yet, or
			// parentTransformPath is not found under it, the asset is dropped and onComplete is
			// never called.
			AssetLocation assetLocation = AssetLocation.PrefabBundle (directoryPath, assetPath, LoadingPriority.VERY_HIGH);
			AssetRequester assetRequester = new AssetRequester (0);
			assetRequester.OnUpdateHolder += obj => {
				if (m_modelObject == null) {
					return;
				}
				
				Transform parentTransform = m_modelObject.transform.FindChild (parentTransformPath);
				if (parentTransform == null) {
					return;
				}
				
				GameObject asset = (GameObject)Object.Instantiate (obj.asset);
				Transform assetTransform = asset.transform;
				assetTransform.parent = parentTransform;
				assetTransform.localPosition = Vector3.zero;
				assetTransform.localRotation = Quaternion.identity;
				
				// Called directly, so onComplete must not be null.
				onComplete (asset);
			};

			assetRequester.asset = assetLocation;
			AddAssetRequester (assetRequester);
		}

		public override string ToString ()
		{
			return string.Format ("Visitor: {0}", GetInstanceID ());
		}

		/// <summary>
		/// 客に対してありがとうといった時の処理
		/// </summary>
		public void ThankYou ()
		{
			// Runs only for other users' visitors. The follow status is requested only while
			// model.isFollowCheck is false.
			if (Session.current.user.id != model.id) {
				GameUI.Instance.ShowThankYou (this);
				if (!model.isFollowCheck) {
					HttpManager.I.GetFollowStatus (model.id, UpdateFollowStatus);
				}
			}
		}

		public void UpdateFollowStatus (CheckFollowModel status)
		{
			// The model is updated first so that the thank-you UI refresh reads the new follow
			// flags.
			model.SetFollowerStatus (status.isFollow, status.isFollower);
			GameUI.Instance.UpdateThankYouFollowStatus ();
		}


		/// <summary>
		/// ありがとうときに発生するエフェクト
		/// </summary>
		public void ThankYouEffect ()
		{
			GameObject asset = (GameObject)Object.Instantiate (Resources.Load ("Logo/logo_thankyou"));
			asset.transform.parent = GridFacade.Instance.transform;
			asset.transform.position = transform.position;
			asset.transform.rotation = Quaternion.identity;
			// Because the world rotation was just set to identity, this moves the logo 60 up and
			// 1000 toward negative z in world axes.
			asset.transform.Translate (new Vector3 (0.0f, 60.0f, -1000.0f));
		}
		#endregion

		// 外見のボーンの初期値
		[Serializable]
		public class BoneEntry
		{
			/// <summary>
			/// Path relative to the skinned mesh's parent, as built by GetTransforms and resolved
			/// by LoadModelDefaultBones.
			/// </summary>
			public string name;
			public Vector3 position;
			public Quaternion rotation;
		}
	}


}
