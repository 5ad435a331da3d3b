/*
 * Building handler that attaches only to head buildings in multiplayer sessions. Its initialize,
 * update, destroy and release hooks all have empty bodies.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
    public class BuildableAreaDrawer : BuildingHandler
    {
        private AreaDrawer<LineEffect> m_areaDrawer;

        private RectArea m_lastRect;

        public override bool IsCapableFor(IBuildingModel model)
        {
            return model.def.type.isHead && Session.current.isMulti;
        }

        public override void Initialize(IBuildingModel model)
        {
        }
        
        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
        }

        private void OnDestroy()
        {
        }

        protected override void OnReleaseImpl()
        {
        }
    }
}
