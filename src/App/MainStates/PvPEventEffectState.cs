/*
 * Plays a staff skill's visual effects for PvP events as a game state, one event at a time, and
 * then moves on to InGameState. Set copies an event's type, context and completion callback.
 * EnterImpl locks the UI and starts a coroutine that moves the camera to the first target,
 * preloads every named effect prefab, and plays the effects in groups ordered by a priority read
 * from their names. For coin events it then also spawns coin collect and count effects. When the
 * coroutine ends, OnComplete fires the callback and starts the next event queued through AddQueue,
 * reusing the same state, or enters InGameState when none is left.
 */
using President.Grid;
using President.Models;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.App.MainStates
{
	public class PvPEventEffectState : PlayingState
	{
		protected SkillInvokeContext	m_context = null;
		protected PvPSkillEvent			m_type;
		protected string				m_childName;
		private	Building				m_baseBuilding = null;
		/// <summary>
		/// Called once and then cleared, by OnComplete or by LeaveImpl, whichever reaches it first.
		/// </summary>
		public	System.Action			onComplete;
		/// <summary>
		/// Events waiting behind the current one. OnComplete plays them one by one, and LeaveImpl
		/// invokes the callbacks of any left over without playing them.
		/// </summary>
		private	Queue<PvpEventContext>	m_eventQueue = new Queue<PvpEventContext>();

		/// <summary>
		/// Keyed by the full effect string from staff.useEffects. A null value means the load has
		/// not finished yet or has failed.
		/// </summary>
		private readonly Dictionary<string, AssetHolder> m_useEffectAssets = new Dictionary<string, AssetHolder>();
		/// <summary>
		/// Built by ParseUseEffects from the codes at the end of an effect name.
		/// </summary>
		private class EffectInfo
		{
			public enum Target
			{
				//! スクリーン
				SCREEN,
				//! 使用者
				USE_BUILDING,
				//! ターゲット
				TARGET_BUILDING,
				//! 使用者 -> ターゲット
				MOVE_USE_TO_TARGET,
			}
			public string	effectName = string.Empty;
			public Target	target;
			public bool		isWait;
		}

		public PvPEventEffectState() { }
		/// <summary>
		/// Adds to onComplete rather than replacing it. OnComplete clears onComplete before calling
		/// Set for a queued event, so each event's callback runs once.
		/// </summary>
		public void Set(PvpEventContext setData)
		{
			m_type		= setData.type;
			m_context	= setData.context;
			m_childName	= setData.objectName;
			this.onComplete += setData.context.OnComplete;
		}
		public void AddQueue(PvpEventContext queue)
		{
			m_eventQueue.Enqueue(queue);
		}
		/// <summary>
		/// Set must have been called first, because m_context is read here and throughout the
		/// coroutine.
		/// </summary>
		protected override void EnterImpl()
		{
			GridCamera.Instance.ScreenEffect.SkillEffectPlane.Play();
			m_baseBuilding = GridFacade.Instance.Retrieve(m_context.invokeBuilding);
			gameUI.Lock();
			facade.StartStaffEffect();
			StartEffect();
		}
		protected override void LeaveImpl()
		{
			GridCamera.Instance.ScreenEffect.SkillEffectPlane.PlayRemove();
			foreach (var asset in m_useEffectAssets) {
				if (asset.Value != null) {
					asset.Value.RequestRelease("default");
				}
			}
			m_useEffectAssets.Clear();
			GameUI.Instance.Unlock();
			if (facade != null) {
				facade.StartNormal();
			}
			if (onComplete != null) {
				onComplete();
				onComplete = null;
			}
			// Events that never got to play still have their completion callbacks invoked, so
			// whoever queued them is not left waiting.
			while (m_eventQueue.Count > 0) {
				var eva = m_eventQueue.Dequeue();
				eva.context.OnComplete.SafeInvoke();
			}
		}

		public void StartEffect()
		{
			// OnComplete is the finalizer. It takes an exception argument and logs it when that
			// argument is not null.
			this.StartCoroutineWithFinalizer(PlayEffect(), OnComplete);
		}
		private IEnumerator PlayEffect()
		{
			if (m_context.targetBuildings.Any())
			{
				GridCamera.Instance.MoveToGrid(m_context.targetBuildings[0].pos);
			}
			// If any asset failed to load, the first null entry logs an error and ends the
			// coroutine, so no effect plays.
			yield return StartCoroutine(PreloadAssets());
			foreach (var asset in m_useEffectAssets.Where(asset => asset.Value == null)) {
				Debug.LogError("Load Filed! : "+asset.Key);
				yield break;
			}
			if (m_context.staff.useEffects != null)
			{
				yield return StartCoroutine(PlayEffects());
			}
			if (m_type == PvPSkillEvent.COIN)
			{
				yield return StartCoroutine(PlayCoinEffects());
			}
		}
		/// <summary>
		/// Loads the effects one after another, waiting a frame at a time until the callback either
		/// stores the asset or reports a NullHolder. useEffects must not repeat a name, because
		/// Dictionary.Add throws on a duplicate key.
		/// </summary>
		private IEnumerator PreloadAssets()
		{
			foreach (var effect in m_context.staff.useEffects)
			{
				var isError = false;
				m_useEffectAssets.Add(effect, null);
				SingletonBehaviour<AssetLoader>.Instance.LoadAsset(AssetLocation.PrefabBundle("Effects", effect, LoadingPriority.HIGH), (asset) =>
				{
					if (asset is NullHolder)
					{
						isError = true;
					}
					else
					{
						m_useEffectAssets[effect] = asset;
					}
				});
				while (m_useEffectAssets[effect] == null && !isError)
				{
					yield return null;
				}
			}
		}

		/// <summary>
		/// Groups come out in ascending priority. All effects of a group are instantiated together,
		/// and the next group starts only after one of them fires its auto-release trigger.
		/// </summary>
		private IEnumerator PlayEffects()
		{
			var effects = ParseUseEffects(m_context.staff.useEffects);
			foreach (var effectPair in effects)
			{
				List<GameObject> effectObjs = new List<GameObject>();
				foreach (var effectInfo in effectPair.Value)
				{
					// エフェクトを作成して再生
					var effectObj = (GameObject)Instantiate(m_useEffectAssets[effectInfo.effectName].asset);
					effectObj.transform.parent = GridFacade.Instance.transform;
					// By default the effect sits at the first target building's world position,
					// keeping the prefab's own z offset.
					var effectBuilding = m_context.targetBuildings[0];
					var effectPos = GridFacade.GridToWorld((Vector3)effectBuilding.pos);
					effectPos.z += effectObj.transform.localPosition.z;
					// Only BOSS events place effects according to their target code. Every other
					// type just puts the whole object at the target position.
					if (m_type == PvPSkillEvent.BOSS)
					{
						Transform particleTrans = null;
						switch (effectInfo.target)
						{
						case EffectInfo.Target.SCREEN:
							particleTrans = GameObjectExtensions.FindRecut(effectObj.transform, "Particle");
							break;
						case EffectInfo.Target.USE_BUILDING:
							effectPos = GridFacade.GridToWorld((Vector3)m_context.invokeBuilding.pos);
							effectPos.z += effectObj.transform.localPosition.z;
							break;
						case EffectInfo.Target.TARGET_BUILDING:
							break;
						case EffectInfo.Target.MOVE_USE_TO_TARGET:
							particleTrans = GameObjectExtensions.FindRecut(effectObj.transform, "Particle");
							break;
						}
						// For SCREEN and MOVE_USE_TO_TARGET, the child named Particle simulates in
						// local space and starts at effectPos. Its box emitter spans half the base
						// building's x and z size and 100 in y.
						if (particleTrans != null)
						{
							var particleSystem = particleTrans.GetComponent<ParticleSystem>();
							if (particleSystem != null) { particleSystem.simulationSpace = ParticleSystemSimulationSpace.Local; }
							particleTrans.position = effectPos;
							var emitter = particleTrans.GetComponent<BoxEmitter>();
							if (emitter != null)
							{
								emitter.useLocalPos = true;
								emitter.localMinPos = Vector3.zero;
								emitter.localMaxPos = new Vector3(m_baseBuilding.size.x*0.5f, 100, m_baseBuilding.size.y*0.5f);
							}

							{
								var time				= 0.5f;
								var prevPosition		= particleTrans.position;
								var buildingPosition	= GridFacade.GridToWorld((Vector3)m_context.invokeBuilding.pos);
								var adjustPosition		= buildingPosition - prevPosition;
								var decremTime			= new Elapsed.Utils.DecremenTimer(time);
								// Only x slides toward the invoking building, using the square of
								// lerpTime as an ease-in: at lerpTime 0.5, x has covered a quarter
								// of the distance. After the 0.5 s, all three axes snap to the
								// building.
								for (int i=0; decremTime.active; ++i)
								{
									yield return null;
									var lerpTime		= decremTime.elapsed/time;
									var position		= prevPosition;
									position.x			= Mathf.Lerp(position.x, buildingPosition.x, lerpTime*lerpTime);
									particleTrans.position = position;
								}

								particleTrans.position	= buildingPosition;
							}
						}
						effectObj.SetActive(true);
					}
					else
					{
						effectObj.transform.localPosition = effectPos;
					}
					effectObjs.Add(effectObj);
				}
				// isComplete is shared by the whole group, so the first object to trigger ends the
				// wait, and each object destroys itself on its own trigger. The wait also ends
				// once this state object has been destroyed.
				if (effectObjs.Any(c => c != null))
				{
					var isComplete = false;
					foreach (var effectObj in effectObjs)
					{
						var effectAutoRemove = effectObj.GetComponent<AssetHolderAutoRelease>();
						effectAutoRemove.AddTriggerCallback(obj => {
							isComplete = true;
							Destroy(effectObj);
						});
					}
					yield return new WaitUntil(() => isComplete || !this);
				}
			}
		}
		/// <summary>
		/// Reads three two-character codes from the end of the name: a priority, a target and a
		/// wait flag. For "fx_03_u_s" that gives priority 3, USE_BUILDING and isWait true. A name
		/// with an unknown code or a non-numeric priority is skipped.
		/// </summary>
		static private IDictionary<int, List<EffectInfo>> ParseUseEffects(IEnumerable<string> effects)
		{
			var effectSortData = new SortedDictionary<int, List<EffectInfo>>();
			foreach (var effect in effects)
			{
				var effectName = effect;
				// Anything from the first '.' on is cut off before parsing. The full original string
				// is still kept as effectName, because it is the key into m_useEffectAssets.
				if (effectName.IndexOf('.') != -1) { effectName = effectName.Split('.')[0]; }
				var effectInfo		= new EffectInfo() { effectName = effect };
				var effectPriority	= effectName.Substring(effectName.Length-2, 2);
				switch (effectPriority)
				{
				case "_s" : effectInfo.isWait = true; break;
				case "_n" : effectInfo.isWait = false; break;
				default   : continue;
				}
				var	effectTarget	= effectName.Substring(effectName.Length-4, 2);
				switch (effectTarget)
				{
				case "_s": effectInfo.target = EffectInfo.Target.SCREEN; break;
				case "_u": effectInfo.target = EffectInfo.Target.USE_BUILDING; break;
				case "_t": effectInfo.target = EffectInfo.Target.TARGET_BUILDING; break;
				case "_m": effectInfo.target = EffectInfo.Target.MOVE_USE_TO_TARGET; break;
				default  : continue;
				}
				var effectNumber = effectName.Substring(effectName.Length-6, 2);
				int priority;
				if (!int.TryParse(effectNumber, out priority)) { continue; }
				// "-1" parses as a number, but effects with that priority are left out, so they
				// never play.
				if (priority != -1)
				{
					if (!effectSortData.ContainsKey(priority))
					{
						effectSortData.Add(priority, new List<EffectInfo>());
					}
					effectSortData[priority].Add(effectInfo);
				}
			}
			return effectSortData;
		}

		/// <summary>
		/// For each target building, launches a flying coin worth increaseCoin divided by
		/// coinCountMin, times the coin's outValue and the territory multiplier, and waits
		/// appearTime before the next building. The per-building lists then feed count effects.
		/// Once ObjectFactory.CountCoinCount reaches zero, the single sum object is moved onto the
		/// invoking building and shows the total.
		/// </summary>
		private IEnumerator PlayCoinEffects()
		{
			bool isSoundSE = false;
			var sumCoin = 0.0f;
			GameObject sumCoinObj = null;
			int selfMoveCount = 0;
			// Keyed by Building, so a building that appears twice in targetBuildings shares one
			// entry.
			var targetCoinInfo = new Dictionary<Building, KeyValuePair<StaffEffectTotalCollectCoin, List<StaffEffectCollectCoin>>>();
			for (int i = 0; i < m_context.targetBuildings.Count; ++i)
			{
				var b = m_context.targetBuildings[i];
				var building = GridFacade.Instance.Retrieve(b);
				if (building == null) { continue; }
				if (!targetCoinInfo.ContainsKey(building))
				{
					var totalStaffCoin = new StaffEffectTotalCollectCoin()
					{
						useSkillEffect = "C_coin_count_buildings",
						animationName = "sum",
					};
					var staffCoin = new List<StaffEffectCollectCoin>();
					targetCoinInfo.Add(building, new KeyValuePair<StaffEffectTotalCollectCoin, List<StaffEffectCollectCoin>>(totalStaffCoin, staffCoin));
				}
				StaffEffectCollectCoin coin = null;
				if (m_context.staff.collectCoins != null && m_context.staff.collectCoins.Count > 0)
				{
					// selfMoveCount only counts coin effects that were actually created, so a
					// failed creation lets the next building reuse the same collectCoins entry.
					if (selfMoveCount < m_context.staff.collectCoins.Count)
					{
						coin = m_context.staff.collectCoins[selfMoveCount];
					}
					else
					{
						//! 残りのdurationを反応開始時間に
						coin = m_context.staff.collectCoins[m_context.staff.collectCoins.Count-1].CopyForSerialization();
						coin.appearTime = coin.duration;
					}
				}
				else
				{
					// Fallback coin settings, used when the staff defines no collectCoins.
					coin = new StaffEffectCollectCoin()
					{
						useSkillEffect = "C_coin_count_buildings",
						appearTime = 0.0f,
						animationName = "sum",
						scale = 2.0f,
						outValue = 1,
						movePattern = 2,
						tweenPow = 2.0f,
						speed = 800.0f,
						gravityCoefficient = 1200.0f,
					};
				}
				// The building's entry was already added, but its list stays empty, so the count
				// stage spawns nothing for it.
				if (string.IsNullOrEmpty(coin.useSkillEffect)) { continue; }
				// The apply sound plays once per call, at the first building that has an effect.
				if (!isSoundSE)
				{
					isSoundSE = true;
					SoundManager.Instance.PlaySE(SoundLogicalNames.SE_SKILL_APPLY_COIN, 1f);
				}
				var staffCoinList = targetCoinInfo[building].Value;
				float addCoinValue	= (float)building.buildingModel.increaseCoin;
				// Example: increaseCoin 300 and coinCountMin 3 give getValue 100. With outValue 1
				// and a territory multiplier of 1.5, income is 150.
				float getValue		= addCoinValue/(float)m_context.staff.coinCountMin;


				var requestData	= new Dictionary<BuildingModel, float>();
				var income		= (coin.outValue * getValue) * building.calcIncomeMagnificationByTerritory(m_context.invokeUserModel);
				requestData.Add(building.buildingModel, income);
				var go = ObjectFactory.CreateTaskEffect(requestData, building, HTTP.Services.User.Party.taskChange, coin);
				if (go != null)
				{
					((CollectIncome)go.GetComponent<TaskEffect>()).Initialize(staffCoinList);
					++selfMoveCount;
				}
				if (sumCoinObj == null)
				{
					sumCoinObj = ObjectFactory.CreateTaskEffect(requestData, building, () => {}, coin);
				}
				// Runs for every building once the sum object exists, reapplying the
				// staff.countCoin settings and calling OnEffectInstantiate each time.
				if (sumCoinObj != null)
				{
					var collectIncome = sumCoinObj.GetComponent<CollectIncome>();
					collectIncome.useSkillEffect	= m_context.staff.countCoin.useSkillEffect;
					collectIncome.outDelay			= m_context.staff.countCoin.appearTime;
					collectIncome.duration			= m_context.staff.countCoin.duration;
					collectIncome.scale				= m_context.staff.countCoin.scale;
					collectIncome.animationName		= m_context.staff.countCoin.animationName;
					collectIncome.useMovePattern	= (Effect.MovePattern)m_context.staff.countCoin.movePattern;
					collectIncome.tweenPow			= m_context.staff.countCoin.tweenPow;
					collectIncome.speed				= m_context.staff.countCoin.speed;
					collectIncome.gravityCoefficient= m_context.staff.countCoin.gravityCoefficient;

					collectIncome.OnEffectInstantiate();
				}
				sumCoin += income;
				if (coin.appearTime > 0.0f)
				{
					yield return new WaitForSeconds(coin.appearTime);
				}
			}
			if (targetCoinInfo.Count > 0)
			{
				int outCount = 0;
				// Walks every grid building, not only the targets, and keeps those selectable for
				// staff. Only the first count effect created is passed true as its last argument.
				foreach (var building in GridFacade.Instance.buildings)
				{
					if (building.model == null || building.model.def == null) { continue; }
					if (!building.model.def.type.isSelectableForStaffs) { continue; }
					if (targetCoinInfo.ContainsKey(building) && targetCoinInfo[building].Value.Count > 0)
					{
						var go = ObjectFactory.CreateStaffSkillEffect(targetCoinInfo[building].Key, building);
						if (go != null)
						{
							outCount++;
							((CountCoin)go.GetComponent<TaskEffect>()).Initialize(targetCoinInfo[building].Value[0], targetCoinInfo[building].Value.Count, outCount==1);
						}
					}
				}
				while (ObjectFactory.CountCoinCount > 0) { yield return null; }
				if (sumCoinObj != null)
				{
					// A temporary effect at the base building is created only to copy its local
					// transform onto the sum object, and is destroyed right after.
					var createObj = ObjectFactory.CreateTaskEffect(new Dictionary<BuildingModel, float>(), false, m_baseBuilding, m_context.useEffectLayer, () => { });
					if (createObj != null)
					{
						sumCoinObj.transform.localPosition = createObj.transform.localPosition;
						sumCoinObj.transform.localRotation = createObj.transform.localRotation;
						sumCoinObj.transform.localScale = createObj.transform.localScale;
						GameObject.Destroy(createObj);
						var collectIncome = sumCoinObj.GetComponent<CollectIncome>();
						collectIncome.playOutEffect		= false;
						collectIncome.isPlayHomeTween	= false;
						collectIncome.isAutoRemove		= true;
						collectIncome.destroyDelay		= 1.0f;
						collectIncome.outValue			= sumCoin;

						SoundManager.Instance.PlaySE(SoundLogicalNames.SE_SKILL_COUNT_COIN, 1f);

						collectIncome.OnEffectInstantiate();
						if (collectIncome.duration > 0.0f) { yield return new WaitForSeconds(collectIncome.duration); }
					}
				}
			}
		}
		private void OnComplete(System.Exception e)
		{
			if (onComplete != null) {
				onComplete();
				onComplete = null;
			}
			if (e != null) {
				Base.logger.Error("{0}", e);
			}
			// The next event reuses this state without leaving it, so EnterImpl's UI lock and
			// camera plane are not redone. Only the assets, the context, the callback and the base
			// building are refreshed.
			if (m_eventQueue.Any()) {
				foreach (var asset in m_useEffectAssets) {
					if (asset.Value != null) {
						asset.Value.RequestRelease("default");
					}
				}
				m_useEffectAssets.Clear();

				PvpEventContext context = m_eventQueue.Dequeue();
				this.Set(context);
				m_baseBuilding = GridFacade.Instance.Retrieve(m_context.invokeBuilding);
				this.StartEffect();
			}
			else {
				Enter<InGameState>();
			}
		}
	}
}
