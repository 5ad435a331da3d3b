/*
 * Active skill that removes one object building chosen at random, available only in single play in
 * the player's own city. GetDestroyBuildings collects the user's buildings whose def is an object
 * and is listed in buildingIds, keeping those positioned inside the user's area range. HasEffect
 * and Invoke both build on that list. Invoke picks one candidate with Unity's Random.Range and
 * passes it, with the invoking building, to UserModel.GetDestroyBuildingObjectRandomActiveSkill.
 * When the list is empty, Invoke shows an alert and calls PrepareActiveSkill instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
    /// <summary>
    /// 任意の建物オブジェクトを削除
    /// </summary>
    [SubClass(SkillType.DESTROY_BUILDING_OBJECT_RANDOM)]
    [StaticSerializable, Serializable]
    public class DestroyBuildingObjectRandom : BuildingActiveSkill
    {
        [Serializable]
        public class BuildingsSkillParam
        {
            [SerializableField("cameraTime", "カメラの移動タイム")]
            protected XorInt m_cameraTime;
            public int cameraTime { get { return (int)m_cameraTime; } }

            [SerializableField("removeTime", "削除遅延タイム")]
            protected XorInt m_removeTime;
            public int removeTime { get { return (int)m_removeTime; } }

            [SerializableField("buildingIds", "削除対象")]
            [TemporaryOptional]
            protected List<Def<BuildingDef>.Ref> m_buildingIds;
            /// <summary>
            /// A missing buildingIds entry, allowed by TemporaryOptional, yields an empty list, so
            /// no candidates are found. Otherwise each access resolves every reference through
            /// Value into a new list.
            /// </summary>
            public List<BuildingDef> buildingIds
            {
                get
                {
                    return m_buildingIds == null
                        ? Enumerable.Empty<BuildingDef>().ToList()
                        : m_buildingIds.Select(x => x.Value).ToList();
                }
            }
        }

        [SerializableField("skillParam", "アクティブスキルパラメーター")]
        protected BuildingsSkillParam m_skillParam;
        public BuildingsSkillParam skillParam
        {
            get { return m_skillParam; }
        }

        public override string GetDescription()
        {
            return string.Format(descDef.description);
        }

        /// <summary>
        /// Reports SkillTargetType.NONE because the building to remove is picked at random inside
        /// Invoke rather than passed in.
        /// </summary>
        public override SkillTargetType skillTargetType
        {
            get { return SkillTargetType.NONE; }
        }

        public override bool HasEffect(UserModel user, BuildingModel building)
        {
            var count = GetDestroyBuildings(user, building).Count();
            return count > 0;
        }

        public List<BlankBuildingModel> GetDestroyBuildings(UserModel user, BuildingModel building)
        {
            var area = user.area;
            var range = area.range;

            // The bounds are inclusive on both ends. With x running from 0 to 9, a building at x =
            // 9 is kept and one at x = 10 is skipped.
            var areaMinX = range.x;
            var areaMinY = range.y;
            var areaMaxX = range.maxX;
            var areaMaxY = range.maxY;

            var bbmList = new List<BlankBuildingModel>();

            var objectBuildings = user.buildings
                .Where(s => s.def.isObject);

            // The building argument plays no part in this selection; candidates come only from the
            // invoking user's own buildings.
            var targetObjects = objectBuildings.Where(s => skillParam.buildingIds.Contains(s.def));

            foreach (var b in targetObjects)
            {
                var t = b as BlankBuildingModel;

                if (t.def.isObject == false) continue;   //オブジェクト以外は消さない
                if (t.pos.x < areaMinX) continue;
                if (t.pos.y < areaMinY) continue;
                if (t.pos.x > areaMaxX) continue;
                if (t.pos.y > areaMaxY) continue;

                bbmList.Add(t);
            }

            return bbmList;
        }

        public override void Invoke(UserModel user, BuildingModel building)
        {
            var candidates = GetDestroyBuildings(user, building);
            
            var count = candidates.Count();
            if (count == 0)
            {
                var message = descDef.staff.notInvokableMessages[0];
                GameUI.Instance.ShowAlertDialog(message, () => { });
                building.PrepareActiveSkill();
                return;
            }

            // Random.Range with int arguments excludes the maximum, so with 3 candidates the index
            // is 0, 1 or 2.
            var index = UnityEngine.Random.Range(0, count);
            var target = candidates.ElementAt(index);

            user.GetDestroyBuildingObjectRandomActiveSkill(building, target);
        }

        /// <summary>
        /// Both checks read only the session, so the skill is unavailable in multiplayer or in
        /// another player's city whatever buildings exist.
        /// </summary>
        public override bool IsInvocable(UserModel invoker, BuildingModel building)
        {
            return Session.current.isMyCityAndSinglePlay;
        }

        public override bool IsActive()
        {
            return Session.current.isMyCityAndSinglePlay;
        }
    }
}
