/*
 * Collects the asset locations that game definitions refer to and asks the AssetDownloader
 * singleton to fetch the ones not yet cached. Areas, levels, buildings and their promotions, and
 * sprites each have an Expand overload that turns them into a lazy sequence of locations.
 * PushToHash drops cached locations into a HashSet, so each location is requested once per call.
 * Background requests are wrapped as low-priority pre-downloads and are not tracked. Foreground
 * ones run at the highest priority, and their contexts go into a shared static list that
 * progresses and isLoading read.
 */
namespace President.Assets
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Models;
	using Models.Defs;
	using SpritePacker;

	public class AssetPreDownloader
	{
		private const int blueHomeId = 81;
		private const int garbageId = 75;

		/// <summary>
		/// Holds only contexts from foreground pre-downloads. It is shared by every call until
		/// PreDownloadBuildings or Reset clears it, so tracked progress from several calls adds up.
		/// </summary>
		private static List<AssetDownloadingContext> contexts = new List<AssetDownloadingContext>();

		public static IProgressable[] progresses
		{
			get { return contexts.ToArray(); }
		}

		public static bool isLoading
		{
			// True while any tracked context is below 1.0; an empty list gives false.
			get { return contexts.Where(c => c.progress < 1.0f).Count() > 0; }
		}

		/// <summary>
		/// Skips locations that are already cached; the set ignores duplicates, so a location
		/// reached from several definitions is requested once.
		/// </summary>
		private static void PushToHash(IEnumerable<AssetLocation> e, HashSet<AssetLocation> hashSet)
		{
			foreach(var location in e) {
                if(SingletonBehaviour<AssetDownloader>.Instance.IsCached(location)) {
                    continue;
                }
				
				hashSet.Add(location);
			}
		}

        private static void Download(IEnumerable<AssetLocation> e, bool isBackground)
        {
            foreach (var location in e)
            {
                Download(location, isBackground);
            }
        }

		/// <summary>
		/// Gathers the store buildings of every level that GetPrevLevelsAndSelf returns, widens
		/// each building to include its promoted forms, then collects all their assets.
		/// </summary>
		private static IEnumerable<AssetLocation> Expand(LevelDef level)
		{
			return level
				.GetPrevLevelsAndSelf()
				.SelectMany(x => StoreBuildingDef.Get(x))
				.SelectMany(x => Promote(x.building))
				.SelectMany(x => Expand(x));
		}

		/// <summary>
		/// A null area yields an empty sequence, which is why the user-based Download can default
		/// area to null.
		/// </summary>
		private static IEnumerable<AssetLocation> Expand(AreaModel area)
		{
			if(area != null)
				yield return area.def.assetLocation;
		}

		private static IEnumerable<AssetLocation> Expand(SpriteRepresentation sprite)
		{
			yield return sprite.location;
		}

		/// <summary>
		/// Yields the building itself first, then each building it can be promoted to.
		/// </summary>
		private static IEnumerable<BuildingDef> Promote(BuildingDef building)
		{
			yield return building;
			foreach(var promote in BuildingPromotionDef.GetAllPromoteBuilding(building))
				yield return promote;
		}

		/// <summary>
		/// Collects both halves of every asset pair, the icon, the build sound, the generated
		/// item's sound and the active skill's staff assets. The icon and the sounds are skipped
		/// when missing or empty.
		/// </summary>
		private static IEnumerable<AssetLocation> Expand(BuildingDef building)
		{
			foreach(var asset in building.allAssets) {
				yield return asset.first;
				yield return asset.second;
			}

			if(building.icon != null && building.icon.location != null)
				yield return building.icon.location;

            if(!string.IsNullOrEmpty(building.sound))
                yield return AssetLocation.SoundBundle("Sound/SE", building.sound, LoadingPriority.MIDDLE);

            var gen = BuildingGenerateItemExtension.GetGenerateItem(building.defaultParam);
            if(gen != null && !string.IsNullOrEmpty(gen.soundName))
                yield return AssetLocation.SoundBundle("Sound/SE", gen.soundName, LoadingPriority.MIDDLE);

            if(building.activeSkill != null) {
                var staff = building.activeSkill.descDef.staff;
                foreach(var asset in staff.AllAssets)
                    yield return asset;
            }
		}

		/// <summary>
		/// Covers what the user's current map shows: the area, the blueHomeId building and its
		/// icon, collectable producing and generating buildings with their item icons, unique
		/// buildings, every level up to the user's, one mob prefab and the sound manager's clips.
		/// Requests go straight to the downloader with an empty callback and are not added to
		/// contexts.
		/// </summary>
		public static void Download(Models.UserModel user, Buildings buildings, AreaModel area = null)
		{
			var assets = new HashSet<AssetLocation>();

			PushToHash(Expand(area), assets);

			var homeBuilding = BuildingDef.Get(blueHomeId);
			PushToHash(Expand(homeBuilding.icon), assets);
			PushToHash(Expand(homeBuilding), assets);

			var producingBuildings = buildings.producingBuildings[user]
				.Where(x => x.isCollectable)
				.ToArray();

			foreach(var building in producingBuildings) {
				foreach(var product in building.GetProductItems())
					PushToHash(Expand(product.item.icon), assets);

				PushToHash(Expand(building.def), assets);
			}

			var generatingBuilding = buildings.generatingBuildings[user]
				.Where(x => x.isCollectable)
				.ToArray();

			foreach(var building in generatingBuilding) {
				foreach(var item in building.GetGenerateItems())
					PushToHash(Expand(item.item.icon), assets);

				PushToHash(Expand(building.def), assets);
			}

			var uniqueBuildings = buildings.GetUniqueBuildings();
			foreach (var building in uniqueBuildings) {
				PushToHash(Expand(building), assets);
			}

			// Each Expand(level) already includes earlier levels, so the ranges overlap heavily;
			// the set removes the repeats.
			for(int i = 1; i <= user.level.id; i++)
				PushToHash(Expand(LevelDef.Get(i)), assets);

			// Added directly, so it does not go through the cache check that PushToHash performs.
			assets.Add(AssetLocation.PrefabBundle("MapCharacter", MobDef.Get(garbageId).fileName, LoadingPriority.HIGH));

			PushToHash(Singleton<SoundManager>.Instance.ExpandAudioClipLocations(), assets);

			foreach(var location in assets) {
				SingletonBehaviour<AssetDownloader>.Instance.RequestDownload(location, x => {
				});
			}
		}

		/// <summary>
		/// True when either raw shape side is at least 4; for example, a 4 x 2 shape is large and a
		/// 3 x 3 shape is not.
		/// </summary>
		private static bool IsLarge(BuildingDef building)
		{
			var shape = building.GetTemporary().GetRawShape();
			return shape.x >= 4.0f || shape.y >= 4.0f;
		}

		/// <summary>
		/// Adds every construction image to the level's assets and sends them all through the
		/// single-location pre-download path.
		/// </summary>
		public static void Download(LevelDef level, bool isBackground = true)
		{
			var assets = new HashSet<AssetLocation>();
			PushToHash(Expand(level), assets);
            PushToHash(Constructs(), assets);
			Download(assets, isBackground);
		}

        /// <summary>
        /// Each construction image yields a prefab bundle and a material bundle under the same
        /// name, which depends on SlabPacker.useLqAssets.
        /// </summary>
        private static IEnumerable<AssetLocation> Constructs()
        {
            foreach(var graphics in Singleton<ConstantBuildingImages>.Instance.ConstructionImages.Values) {
                yield return AssetLocation.PrefabBundle("BuildingBase", graphics.GetName(false, SlabPacker.useLqAssets), LoadingPriority.HIGH);
                yield return AssetLocation.MaterialBundle("BuildingMaterial", graphics.GetName(false, SlabPacker.useLqAssets));
            }
        }

		public static void Download(BuildingDef building, bool isBackground = true)
		{
			Download(Expand(building), isBackground);
		}

		public static void Download(SpriteRepresentation sprite)
		{
			Download(Expand(sprite), true);
		}
		
		/// <summary>
		/// Returns early for cached locations. Otherwise background requests use LOWEST priority
		/// and stay untracked, while foreground ones use HIGHEST and are tracked unless the
		/// downloader returns nullContext.
		/// </summary>
		public static void Download(AssetLocation location, bool isBackground)
		{
            // Search already has cache
            if(SingletonBehaviour<AssetDownloader>.Instance.IsCached(location)) {
                return;
            }

            var preDownload = AssetLocation.PreDownload(location, isBackground ? LoadingPriority.LOWEST : LoadingPriority.HIGHEST);
			var context = SingletonBehaviour<AssetDownloader>.Instance.RequestDownload(preDownload, x => {
			});

			if(!isBackground && context != AssetDownloadingContext.nullContext)
				contexts.Add(context);
		}

        public static void PreDownloadMissionIcons(bool isBackground)
        {
            foreach (var mission in MissionDef.GetAll())
            {
                Download(mission.GetIcon().location, isBackground);
            }
        }

        public static void PreDownloadAudioClips(bool isBackground = true)
        {
            // All BGM ids are requested first, then all SE ids, from the ids AssetVersionManager
            // lists.
            foreach(var id in Singleton<AssetVersionManager>.Instance.GetIds("Sound/BGM")) {
                Download(AssetLocation.SoundBundle("Sound/BGM", id, LoadingPriority.MIDDLE), isBackground);
            }


            foreach (var id in Singleton<AssetVersionManager>.Instance.GetIds("Sound/SE"))
            {
                Download(AssetLocation.SoundBundle("Sound/SE", id, LoadingPriority.MIDDLE), isBackground);
            }
        }

		/// <summary>
		/// Clears contexts first, so progresses reports only this batch. Distinct then removes any
		/// context that was added more than once.
		/// </summary>
		public static void PreDownloadBuildings(Buildings buildings)
		{
			contexts.Clear();

			foreach(var building in buildings.GetUniqueBuildings())
				Download(building, false);
			contexts = contexts.Distinct().ToList();
		}

		public static void Reset()
		{
			contexts.Clear();
		}
	}
}
