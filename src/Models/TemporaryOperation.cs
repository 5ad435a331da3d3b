/*
 * Applies reversible, temporary changes to the game model (a provisional building, moved
 * buildings, or a user's population replaced by a fresh one) so values can be previewed and then
 * restored. Prepare makes the change and Dispose undoes it, which suits a using block. Both
 * refresh CachedValueManager.defaultManager around the change. Building operations push themselves
 * onto one static stack in Prepare and pop in Dispose, so nested operations must be disposed in
 * reverse order, and isActive is true while any building operation is live. The population
 * operation never touches that stack.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using President.Models.Defs;

namespace President.Models
{
    public abstract class TemporaryOperation : IDisposable
    {
        /// <summary>
        /// 開始
        /// </summary>
        public abstract void Prepare();

        /// <summary>
        /// 終了
        /// </summary>
        public abstract void Dispose();

        #region Accessor

        /// <summary>
        /// Static and shared by every building operation; the top entry is the most recently
        /// prepared one.
        /// </summary>
        public static Stack<BuildingsTemporaryOperation> stack = new Stack<BuildingsTemporaryOperation>();

        public static bool isActive { get { return stack.Count > 0; } }

        #endregion
    }

    /// <summary>
    /// Buildingsからのみ管理されるBuildingModelを管理する一時的な操作
    /// StackにはBuildingsTemporaryOperationのもの以外は入らない
    /// </summary>
    public abstract class BuildingsTemporaryOperation : TemporaryOperation
    {
        protected BuildingsTemporaryOperation(Buildings buildings, UserModel user)
        {
            m_buildings = buildings;
            m_user = user;
        }

        /// <summary>
        /// この操作に含まれるビルディング
        /// </summary>
        public abstract BuildingModel model { get; }

        protected Buildings m_buildings;
        protected UserModel m_user;
    }

    /// <summary>
    /// 仮の建設を行うクラス
    /// </summary>
    public class BuildTemporaryOperation : BuildingsTemporaryOperation
    {
        public BuildTemporaryOperation(Buildings buildings, UserModel user, BuildingParameterDef param, Vector2 pos, bool rot) : base(buildings, user)
        {
            m_param = param;
            m_pos = pos;
            m_rot = rot;
        }

        public override BuildingModel model { get { return m_newModel; } }

        private BuildingParameterDef m_param;
        private Vector2 m_pos;
        private bool m_rot;

        private BuildingModel m_newModel;

        #region Accessors

        /// <summary>
        /// 最後に追加されたビルディングモデル
        /// </summary>
        public static BuildingModel currentBuilding { get { return stack.Peek().model; } }

        #endregion

        /// <summary>
        /// 新たにビルディングモデルを定義し、Buildingsに仮で追加する
        /// </summary>
        public override void Prepare()
        {
            CachedValueManager.defaultManager.Update();
            stack.Push(this);
            m_newModel = new BuildingModel(m_param, (int)m_pos.x, (int)m_pos.y, m_rot, "HOGE", (Users.Ref)m_user, 0);
            m_newModel.completed = true;
            // The model is registered through both Manage and AddWeak; Dispose undoes these two
            // steps in the opposite order.
            m_buildings.Manage(m_newModel);
            m_buildings.AddWeak(m_newModel);
        }

        /// <summary>
        /// ビルディングモデルをBuildingsから削除する
        /// </summary>
        public override void Dispose()
        {
            m_buildings.RemoveWeak(m_newModel);
            m_buildings.Unmanage(m_newModel);
            stack.Pop();
            CachedValueManager.defaultManager.Update();
        }
    }

    public class MoveTemporaryOperation : BuildingsTemporaryOperation
    {
        public MoveTemporaryOperation(Buildings buildings, UserModel user, IEnumerable<IBuildingMoving> movings) : base(buildings, user)
        {
            // Copies the sequence once so the same entries are iterated in every pass and serve as
            // keys in the saved-state dictionaries.
            m_buildingMovings = movings.ToList();
        }

        /// <summary>
        /// Model is the first moving's source building; First throws when the operation was built
        /// with no movings.
        /// </summary>
        public override BuildingModel model { get { return m_buildingMovings.First().source; } }

        List<IBuildingMoving> m_buildingMovings;

        Dictionary<IBuildingMoving, bool> m_lastRotations = new Dictionary<IBuildingMoving, bool>();
        Dictionary<IBuildingMoving, Vector2> m_lastPositions = new Dictionary<IBuildingMoving, Vector2>();



        /// <summary>
        /// 位置と回転はそのままで
        /// </summary>
        public override void Prepare()
        {
            CachedValueManager.defaultManager.Update();
            stack.Push(this);
            m_buildingMovings.ForEach(x => 
            {
                // Original position and rotation are recorded before anything changes, so Dispose
                // can put each building back.
                m_lastPositions[x] = x.source.pos;
                m_lastRotations[x] = x.source.rotation;
            });
            // Every source leaves Buildings before any is modified, and all rejoin only after all
            // are modified, so no building is registered while its position changes.
            m_buildingMovings.ForEach(x => m_buildings.Unmanage(x.source));
            m_buildingMovings.ForEach(x => x.source.Modify(x.pos, x.rotation, true));
            m_buildingMovings.ForEach(x => m_buildings.Manage(x.source));
        }

        /// <summary>
        /// 位置と回転を戻す
        /// </summary>
        public override void Dispose()
        {
            m_buildingMovings.ForEach(x => m_buildings.Unmanage(x.source));
            m_buildingMovings.ForEach(x => x.source.Modify(m_lastPositions[x], m_lastRotations[x], true));
            m_buildingMovings.ForEach(x => m_buildings.Manage(x.source));
            stack.Pop();
            CachedValueManager.defaultManager.Update();
        }
    }

    /// <summary>
    /// 仮に負担人口をOFFにするクラス
    /// </summary>
    public class PopulationTemporaryOperation : TemporaryOperation
    {
        public PopulationTemporaryOperation(UserModel user)
        {
            m_user = user;
        }

        Population m_lastPopulation;
        UserModel m_user;

        public override void Prepare()
        {
            CachedValueManager.defaultManager.Update();
            // Keeps the user's current Population object so Dispose can reinstate it; meanwhile
            // the user carries a fresh default Population.
            m_lastPopulation = m_user.population;
            m_user.SetPopulation(new Population());
        }

        public override void Dispose()
        {
            m_user.SetPopulation(m_lastPopulation);
            CachedValueManager.defaultManager.Update();
        }
    }
}
