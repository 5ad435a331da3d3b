/*
 * Makes a given user place one building from a store entry at the first placeable spot inside a
 * configured area. Offsets are scanned and checked against the area. Each remaining offset goes to
 * facade.IsPlacable with a temporary model of the building. At the first fit, a
 * StartBuildingAction with an empty price is executed for that user, and the new building is
 * marked protectFromNpc before returning.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President.Tutorial.Defs
{
    [Describe("NPC/建物を建てさせる")]
    [SubClass(TutorialInstructionType.NPC_BUILD)]
    public class NpcBuildInstruction : TutorialInstruction
    {
        [SerializableField("userId", "ユーザId")]
        private Users.Ref m_user;

        [SerializableField("storeId", "建物のストアID")]
        private Def<StoreBuildingDef>.Ref m_store;

        [SerializableField("area", "範囲")]
        private RectArea m_area;

        [SerializableField("ignoreBuyable", "購入上限を無視するか"), Optional]
        private bool m_ignoreBuyable;

        public override void Execute(TutorialController controller)
        {
            var building = m_store.Value.building;
            var buildings = new List<IBuildingModel> {
                new TemporaryBuildingModel(building.defaultParam)
            };

            var user = Session.current.RetrieveUser(m_user.id);
            // x and y run from 25 to 74 and are reduced mod 50, so each axis visits 25..49 then
            // 0..24. For example, x=25 gives 25, x=49 gives 49, x=50 gives 0 and x=74 gives 24.
            // Offsets 0..49 are covered, starting from 25.
            for (var x = 25; x < 75; x++)
            {
                for (var y = 25; y < 75; y++)
                {

                    var offset = new Vector2(x % 50, y % 50);
                    if (!m_area.Contains(offset))
                    {
                        continue;
                    }

                    // The check uses the building's shape at this offset, the temporary model as
                    // the building list, and m_ignoreBuyable as the last flag.
                    if (facade.IsPlacable(new RectArea(offset, building.shape),
                                          buildings,
                                          false,
                                          false,
                                          m_ignoreBuyable)
                   )
                    {

                        // 建物建てるアクション
                        var action = UserActionExecutions.Execute(user, new StartBuildingAction(PriceModel.Empty, m_store.Value, (int)offset.x, (int)offset.y, false, true));
                        // The created building is found by resolving generatedModel against
                        // Session.current.buildings.
                        action.generatedModel.GetValue(Session.current.buildings).protectFromNpc = true;

                        // Only one building is placed. If no offset fits, nothing is built.
                        return;
                    }
                }
            }
        }
    }
}
