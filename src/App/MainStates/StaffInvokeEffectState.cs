/*
 * Plays the staged presentation for a staff skill. Set stores the skill context and its callbacks,
 * entering locks the UI when a cut-in is shown and switches the grid to staff-effect mode, and
 * StartEffect runs PlayEffect as a coroutine. PlayEffect preloads the bust-up image, the effect
 * prefabs and a stripped temporary building, then plays the cut-in, the grouped effects and the
 * coin collection in that order. However the coroutine ends, its finalizer runs onComplete and
 * enters InGameState, and LeaveImpl releases assets, destroys temporary objects and restores the
 * UI and grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Networking;
using UnityEngine;

namespace President.App.MainStates
{
	public class StaffInvokeEffectState : PlayingState
	{
		protected SkillInvokeContext m_context;

		private Building m_baseBuilding;
		private Building m_temporaryBuilding;
		private AssetHolder m_assetBustup;
		private SpecialistCutIn m_cutIn;
		/// <summary>
		/// Keyed by the full names in staff.useEffects. A null value means the load is still
		/// pending or has failed, and PlayEffect stops on such an entry. Entries are released and
		/// cleared in LeaveImpl.
		/// </summary>
		private readonly Dictionary<string, AssetHolder> m_useEffectAssets = new Dictionary<string, AssetHolder>();

		/// <summary>
		/// Filled by Set. onPrepare runs before the coroutine starts, and onComplete runs in its
		/// finalizer, even after an error.
		/// </summary>
		public Action onComplete;
		public Action onPrepare;
		
		/// <summary>
		/// One parsed entry of staff.useEffects: where the effect is placed, and whether its group
		/// gets the extra wait and emission stop in PlayEffects.
		/// </summary>
		private class EffectInfo
		{
			public enum Target
			{
				SCREEN,
				USE_BUILDING,
				TARGET_BUILDING,
				MOVE_USE_TO_TARGET,
			}
			
			public string effectName = string.Empty;
			public Target target;
			public bool isWait;
		}

		public StaffInvokeEffectState()
		{

		}

		/// <summary>
		/// Must run before entering, because EnterImpl reads m_context. Callbacks are appended with
		/// +=, so calling Set again keeps the earlier ones as well.
		/// </summary>
		public void Set(SkillInvokeContext setData)
		{
			m_context = setData;
			onPrepare += setData.OnPrepare;
			onComplete += setData.OnComplete;
		}

		protected override void EnterImpl()
		{
			m_baseBuilding = SingletonBehaviour<GridFacade>.Instance.Retrieve(m_context.invokeBuilding);
			if (m_context.showCutInEffect)
			{
				// Paired with the unlock in LeaveImpl under the same showCutInEffect test, so the
				// UI is locked only while this state is active and a cut-in is shown.
				gameUI.Lock();
			}
			facade.StartStaffEffect();
			StartEffect();
		}
		
		/// <summary>
		/// Undoes whatever EnterImpl and the coroutine may have left behind, whether the effect
		/// finished or stopped early. Assets are released with the "default" tag, the temporary
		/// building and any cut-in still on screen are destroyed, and removal of the skill plane is
		/// requested again.
		/// </summary>
		protected override void LeaveImpl()
		{
			foreach (var asset in m_useEffectAssets)
			{
				if (asset.Value != null)
					asset.Value.RequestRelease("default");
			}
			m_useEffectAssets.Clear();

			SingletonBehaviour<GridCamera>.Instance.ScreenEffect.SkillEffectPlane.PlayRemove();

			if (m_assetBustup != null)
			{
				m_assetBustup.RequestRelease("default");
				m_assetBustup = null;
			}

			if (m_temporaryBuilding != null)
			{
				GameObject.Destroy(m_temporaryBuilding.gameObject);
                m_temporaryBuilding = null;
			}
			
			if (m_cutIn != null)
			{
				GameObject.Destroy(m_cutIn.gameObject);
                m_cutIn = null;
			}

			if (m_context.showCutInEffect)
			{
				gameUI.Unlock();
			}

            // Returns the grid from the staff-effect mode set in EnterImpl.
            if (facade != null)
                facade.StartNormal();
		}
		
		public void StartEffect()
		{
			if (onPrepare != null)
				onPrepare();

			// The finalizer receives e, which the code treats as an error when it is not null. In
			// both cases onComplete runs first and the state then moves to InGameState; an error
			// is only logged.
			this.StartCoroutineWithFinalizer(PlayEffect(), (e) => {
                //エフェクト終了後に処理したい処理
                if (onComplete != null)
                    onComplete();

                // 本当は、エラーの時にこんな処理はしたくない
                if (e != null)
                {
                    logger.Error("{0}", e);
                }

                Enter<InGameState>();
			});
		}
		
		private IEnumerator PlayEffect()
		{
            // Preloading finishes first. Then the first entry still null, meaning its load
            // returned a NullHolder, is logged and ends the whole presentation, skipping the
            // cut-in, the effects and the coins, while the finalizer still runs.
            yield return StartCoroutine(PreloadAssets());

            //先にアセットのロードが失敗しているのなら何もしない
            foreach (var asset in m_useEffectAssets.Where(asset => asset.Value == null))
            {
                Debug.LogError("Load Filed! : " + asset.Key);
                yield break;
            }

			if (m_context.showCutInEffect)
			{
				//カットイン演出
                yield return StartCoroutine(PlayCutIn());

				//専門官演出
                SingletonBehaviour<GridCamera>.Instance.ScreenEffect.SkillEffectPlane.Play();
			}

			//エフェクト再生
			if (m_context.staff.useEffects != null)
			{
                yield return StartCoroutine(PlayEffects());
			}
			
			//コインエフェクト
			var activeSkill = m_context.invokeBuilding.def.activeSkill;
			// The coin phase needs all three: an active skill on the invoking building's def, its
			// coin-from-targets flag, and a coin reward in the context.
			if (activeSkill != null && activeSkill.isEffectCoinFromTargetBuildings
                	&& m_context.coinReward != null)
			{
                yield return StartCoroutine(PlayCoinEffects());
			}
			
			SingletonBehaviour<GridCamera>.Instance.ScreenEffect.SkillEffectPlane.PlayRemove();
		}
		
		private IEnumerator PreloadAssets()
		{
			// This fixed image name is used whenever the staff has no effectFileName.
			string characterImagePath = "CB_UI_Full_Chara03_A_001";

			if (!string.IsNullOrEmpty(m_context.staff.effectFileName))
				characterImagePath = m_context.staff.effectFileName;
			
			SpriteRepresentation.SpecialistFull(characterImagePath).Load(a => m_assetBustup = a);

			// Checks at the end of each frame until the load callback assigns the bust-up holder.
			while (m_assetBustup == null)
				yield return new WaitForEndOfFrame();

            foreach (var e in m_context.staff.useEffects)
            {
                var isError = false;

                // The null placeholder is added before loading so the wait below can read the key,
                // and a repeated effect name makes Add throw. The wait ends when the callback
                // stores the holder or reports a NullHolder; in the second case the entry stays
                // null.
                m_useEffectAssets.Add(e, null);
                SingletonBehaviour<AssetLoader>.Instance.LoadAsset(AssetLocation.PrefabBundle("Effects", e, LoadingPriority.HIGH), a => {
                    if (a is NullHolder)
                    {
                        isError = true;
                        return;
                    }
                    
                    m_useEffectAssets[e] = a;
                });

                while (m_useEffectAssets[e] == null && !isError)
                {
                    yield return null;
                }
            }
			
			//演出用の一時的な建物を生成
			var tbm = new TemporaryBuildingModel(m_context.invokeBuilding.buildingParam);
			// Built from the invoking building's parameters with the External config, then
			// stripped of its area, power, coin, moving and back-view components. The result is
			// passed to the cut-in setup.
			m_temporaryBuilding = SingletonBehaviour<GridFacade>.Instance.CreateBuilding(tbm, BuildingConfig.External);
			//わざと、必要ない機能を消しておく
			UnityEngine.Object.Destroy(m_temporaryBuilding.GetComponent<AreaEffectController>());
			UnityEngine.Object.Destroy(m_temporaryBuilding.GetComponent<FloatingPowerSupplyPresenter> ());
			UnityEngine.Object.Destroy(m_temporaryBuilding.GetComponent<AreaEffectDisplayController>());
			UnityEngine.Object.Destroy(m_temporaryBuilding.GetComponent<CoinEffectController>());
			UnityEngine.Object.Destroy(m_temporaryBuilding.GetComponent<MovingConstPresenter>());
            UnityEngine.Object.Destroy(m_temporaryBuilding.GetComponent<AreaEffectAnimator>());
            UnityEngine.Object.Destroy(m_temporaryBuilding.BackBuildingViewController);

			// Show is delayed until the sprite's collider exists, checked at the end of each
			// frame.
			while (m_temporaryBuilding.sprite.Collider == null)
				yield return new WaitForEndOfFrame();
			
			m_temporaryBuilding.Show();
		}
		
		private IEnumerator PlayCutIn()
		{
			// インスタンス生成してコンポーネントを取得
			var cutIn = ((GameObject)Instantiate(Resources.Load("Logo/SpecialistCutIn"))).GetComponent<SpecialistCutIn>();
			m_cutIn = cutIn;

			// 最前列表示用に、Centerに入れる
			cutIn.transform.parent = GameUI.Instance.Anchors.Center.transform;
			// The cut-in is parented under the GameUI center anchor, and its local transform is
			// reset so it takes the anchor's position, rotation and scale.
			cutIn.transform.localPosition = Vector3.zero;
			cutIn.transform.localRotation = Quaternion.identity;
			cutIn.transform.localScale = Vector3.one;
			
			// カットイン初期設定
			cutIn.Setup(m_context.invokeBuilding, m_context.staff, m_temporaryBuilding, (Texture2D)m_assetBustup.asset);
			
			// Setup above uses the temporary building and the bust-up texture, so PreloadAssets
			// must already be done. After IsComplete the cut-in is destroyed and m_cutIn is
			// cleared, so LeaveImpl does not destroy it a second time.
			while (!cutIn.IsComplete)
			{
				yield return new WaitForEndOfFrame();
			}
			
			GameObject.Destroy(cutIn.gameObject);
			m_cutIn = null;
		}

		/// <summary>
		/// Turns effect names into groups keyed by a two-digit number, in ascending key order
		/// because of the SortedDictionary. Only the text before the first '.' is read, from its
		/// end: the last two characters give the timing, the two before them the target, and the
		/// two before those the group. For example "fx_03_m_s.prefab" is read as "fx_03_m_s", which
		/// gives wait "_s", target "_m" and group 3. A name with any unknown part is skipped.
		/// </summary>
		private static IDictionary<int, List<EffectInfo>> ParseUseEffects(IEnumerable<string> effects)
		{
			var result = new SortedDictionary<int, List<EffectInfo>>();
			
			foreach (var src in effects)
			{
			    var convertedStr = src;
				// For names containing '.', only the part before the first '.' is parsed.
				// effectName still keeps the full string, because it is the asset key.
				if (convertedStr.IndexOf('.') != -1)
				{
				    convertedStr = convertedStr.Split('.')[0];
				}

				var effectInfo = new EffectInfo { effectName = src };

				// Each read assumes enough characters. A text shorter than the 2, 4 or 6
				// characters a read needs makes Substring throw instead of skipping the name.
				var timingText = convertedStr.Substring(convertedStr.Length - 2, 2);
				switch (timingText)
				{
					case "_s":
						effectInfo.isWait = true;
						break;
					case "_n":
						effectInfo.isWait = false;
						break;
					default:
						continue;
				}
				
				var targetText = convertedStr.Substring(convertedStr.Length - 4, 2);
				switch (targetText)
				{
					case "_s":
						effectInfo.target = EffectInfo.Target.SCREEN;
						break;
					case "_u":
						effectInfo.target = EffectInfo.Target.USE_BUILDING;
						break;
					case "_t":
						effectInfo.target = EffectInfo.Target.TARGET_BUILDING;
						break;
					case "_m":
						effectInfo.target = EffectInfo.Target.MOVE_USE_TO_TARGET;
						break;
					default:
						continue;
				}
				
				var groupText = convertedStr.Substring(convertedStr.Length - 6, 2);
				
				int groupNum;
				// int.TryParse accepts a sign, so a group text of "-1" parses and is skipped here
				// explicitly.
				if (!int.TryParse(groupText, out groupNum) || groupNum == -1)
					continue;
				
				if (groupNum != -1 && !result.ContainsKey(groupNum))
				{
					result.Add(groupNum, new List<EffectInfo>());
				}
				
				result[groupNum].Add(effectInfo);
			}

			return result;
		}

		private IEnumerator PlayEffects()
		{
			// Groups play one after another in ascending number, and all effects in one group are
			// instantiated together.
			var effectInfos = ParseUseEffects(m_context.staff.useEffects);

			foreach (var effectGroup in effectInfos)
			{
				var groupEffects = new List<GameObject>();
				var isWait = false;
				foreach (var info in effectGroup.Value)
				{
					// A single waiting entry is enough to make the whole group wait.
					isWait |= info.isWait;
					
					var effectAsset = m_useEffectAssets[info.effectName];
					if (effectAsset == null)
						continue;
					var effect = (GameObject)MonoBehaviour.Instantiate(effectAsset.asset);
					switch (info.target)
					{
						case EffectInfo.Target.SCREEN:
							effect.transform.position = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.SpecialistEffectParent.position;
							break;
						case EffectInfo.Target.USE_BUILDING:
							// Effects anchored to a building sit 0.65 units above the field
							// coordinate of its area.home.
							effect.transform.position = facade.GetFieldCoordinate(m_baseBuilding.area.home) + new Vector3(0f,0.65f,0f);
							break;
						case EffectInfo.Target.TARGET_BUILDING:
                            effect.transform.position = facade.GetFieldCoordinate(m_context.invokeBuilding.area.home) + new Vector3(0f, 0.65f, 0f);
							break;
						case EffectInfo.Target.MOVE_USE_TO_TARGET:
						{
							var baseCoordinate = facade.GetFieldCoordinate(m_baseBuilding.area.home) + new Vector3(0f,0.65f,0f);
                            var toCoordinate = facade.GetFieldCoordinate(m_context.invokeBuilding.area.home) + new Vector3(0f, 0.65f, 0f);
							// The effect is placed halfway between the two points, and each child
							// particle system gets a shape radius of half their distance, measured
							// on x and y through the Vector2 conversion. For example, points 4
							// units apart give radius 2. Each system is then cleared and restarted
							// so the new radius takes effect.
							effect.transform.position = Vector3.Lerp(baseCoordinate, toCoordinate, 0.5f);
							var particles = effect.GetComponentsInChildren<ParticleSystem>();
							foreach (var particle in particles)
							{
								var shape = particle.shape;
								shape.radius = Vector2.Distance(toCoordinate, baseCoordinate)/2f;
								particle.Clear();
								particle.Simulate(0);
                                particle.Play();
							}
							break;
						}
					}
                    groupEffects.Add(effect);
				}
				// Every group shows for 0.7 seconds. A waiting group then gets 0.5 seconds more,
				// has emission and animators turned off on the effects still alive, and stays for
				// another 3 seconds, 4.2 seconds in total.
				yield return new WaitForSeconds(0.7f);
				
				if (isWait)
				{
                    yield return new WaitForSeconds(0.5f);
					
					foreach (var effect in groupEffects.Where(c => c != null))
					{
						ParticleSystem.EmissionModule em;
						foreach (var particle in effect.GetComponentsInChildren<ParticleSystem>())
						{
							em = particle.emission;
							em.enabled = false;
						}

						Array.ForEach(effect.GetComponentsInChildren<Animator>(), a => a.enabled = false);
					}
					
					yield return new WaitForSeconds(3f);
				}
				
				// The whole group is destroyed before the next group starts.
				foreach (var effect in groupEffects)
				{
					Destroy(effect);
				}
			}
		}

		private IEnumerator PlayCoinEffects()
		{
            // The target count is converted to a float and given to every coin effect.
            var count = (float)m_context.coinReward.TargetCount;
			var update = true;

            // The number of COIN entries in the active skill's effects minus
            // effectCountCorrection, passed to every Collect call. For example, 3 COIN entries
            // with a correction of 1 give 2.
            var notEffectCount = m_context.invokeBuilding.def.activeSkill
				.effects.Count(i => i.type == BuildingActiveSkill.Effect.Type.COIN) -
            	m_context.invokeBuilding.def.activeSkill.effectCountCorrection;

            //コイン回収エフェクトの一覧
            var coinEffects = new List<StaffEffectCollectCoin>();

            //現在のエフェクトの番号
            var currentEffectNum = 0;

            //現在のエフェクトに使用した建物の数
            var currentEffectBuildingCount = 0;

            //回収終了時の処理
            var finish = new StaffEffectTotalCollectCoin();

			foreach (var building in m_context.coinReward.TargetBuildings)
			{
				var baseBuilding = facade.Retrieve(building);
                var gauge = Instantiate(Resources.Load("Prefabs/GaugeEffectCoin")) as GameObject;
				// bonus is the offset from each target building's center to a point 0.6 above the
				// invoking building's home. Each gauge is placed at the origin under the camera's
				// figure parent.
				var bonus = facade.GetFieldCoordinate(m_context.invokeBuilding.area.home) + new Vector3(0f,0.6f,0f) - baseBuilding.Center;
				gauge.transform.parent = facade.Camera.FigureParent;
				gauge.transform.localPosition = Vector3.zero;
				var coinEffect = new StaffEffectCollectCoin(gauge, baseBuilding, bonus, count);
				coinEffects.Add(coinEffect);
                // Every effect's OnFinish clears the shared flag, so the collect loop stops as
                // soon as any one effect reports it is finished.
                coinEffect.OnFinish = () => { update = false; };

				finish.OnComplete += () => { coinEffect.OnEffectFinish(); };
			}
			
			while (update)
			{
                // Each 0.4-second tick makes countCorrection + 1 Collect calls on randomly picked
                // effects, for example 3 when countCorrection is 2. Picking a locked effect undoes
                // the counter step, so the pick repeats until that many calls land on unlocked
                // effects.
                for (currentEffectBuildingCount = 0; currentEffectBuildingCount < m_context.invokeBuilding.def.activeSkill.countCorrection + 1; currentEffectBuildingCount++)
                {
                    var currentEffect = coinEffects[Mathf.FloorToInt(UnityEngine.Random.Range(0f, coinEffects.Count))];
                    if (currentEffect.IsLock())
                    {
                        currentEffectBuildingCount--;
                        continue;
                    }

                    currentEffect.Collect(notEffectCount);
                }

                currentEffectNum++;

                yield return new WaitForSeconds(0.4f);
			}

			var updateComplete = true;
			
			// Checks every 0.1 seconds until every coin effect reports IsLock, then calls
			// finish.Finish, whose OnComplete has each effect's OnEffectFinish registered.
			while (updateComplete)
			{
				updateComplete = false;

				coinEffects.ForEach(i =>  {
					if (!i.IsLock())
						updateComplete = true;
				});

				yield return new WaitForSeconds(0.1f);
			}

			finish.Finish();
			
		}
	}
	
}
