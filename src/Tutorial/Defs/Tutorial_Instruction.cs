/*
 * Defines tutorial instructions that either aim the grid camera at a building or place a spotlight
 * over a building, a UI element or a store list entry. Each class is tied to a
 * TutorialInstructionType by its SubClass attribute, and its SerializableField names are the keys
 * its settings are read under. Building instructions pick their target from
 * GridFacade.Instance.buildings by a matcher, a happening type or a supply state. Their Execute
 * zooms and pans the grid camera and, for spotlights, calls the base Execute. Their GetPosition
 * repeats the same search and maps the building into the UI camera's world space. UI and store
 * spotlights instead find a Transform registered with TransformMarker and fall back to
 * invalidPosition, while SpotlightAnimateInstruction blends two spotlights over time.
 */
using System.Linq;
using President.Models;
using System.Collections.Generic;
using President.Grid;
using President.Models.Defs;
using President.Tutorial.Defs;
using President.Tweening;
using President.Views;
using UnityEngine;
using Building = President.Grid.Building;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Spotlights the first building whose model the matcher accepts. It zooms the grid camera to
    /// 240 over 0.5 seconds and, unless dontMoveCamera is set, pans to the building over 0.3
    /// seconds.
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_BUILDING)]
    [Describe("スポットライト/建物")]
    public class SpotlightOnBuildingInstruction : SpotlightInstruction
    {
        [SerializableField("matcher")]
        BuildingMatcher m_matcher;
        
        /// <summary>
        /// When true, Execute still zooms and shows the spotlight but leaves the camera's position
        /// unchanged.
        /// </summary>
        [Optional]
        [SerializableField("dontMoveCamera")]
        private bool m_dontMoveCamera;
        
        /// <summary>
        /// Offset (0, 20) and size (200, 200) are the defaults shared by every building spotlight
        /// in this file.
        /// </summary>
        public override Vector2 GetDefaultOffset()
        {
            return new Vector2(0, 20);
        }
        
        public override Vector2 GetDefaultSize()
        {
            return new Vector2(200, 200);
        }

        public override void Execute(TutorialController controller)
        {
            // First throws InvalidOperationException when no building matches, so the matcher must
            // fit an existing building. The lookup comes before any camera call, so a failed
            // lookup leaves the camera untouched.
            var building = GridFacade.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));

            GridCamera.Instance.ZoomTo(240f, 0.5f);
            // The base Execute runs after the zoom has been started; the optional pan follows it.
            base.Execute(controller);

            if (!m_dontMoveCamera)
            {
                GridCamera.Instance.MoveTo(building, 0.3f, Methods.easeOutQuad);
            }
        }

        /// <summary>
        /// Repeats the lookup rather than caching it. It maps the building's grid position to
        /// grid-world space, then to screen pixels through the grid camera, then back to a world
        /// point of the UI camera, so a spotlight drawn in UI space sits over the building as
        /// currently seen. Because the current camera state is used, the result follows a zoom or
        /// pan in progress.
        /// </summary>
        public override Vector2 GetPosition()
        {
            var building = GridFacade.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));

            var grid = GridFacade.GridToWorld(building.pos);
            var screen = GridCamera.Instance.WorldToScreen(grid);
            var world = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(screen);

            // The Vector3 from ScreenToWorldPoint converts to the Vector2 return type, dropping z.
            return world;
        }
    }

    /// <summary>
    /// Camera-only instruction with no spotlight: it zooms and pans to the matched building using
    /// the configured size and durations, with easeOutQuart.
    /// </summary>
    [SubClass(TutorialInstructionType.ZOOM_BUILDING)]
    [Describe("ズームアップ/建物")]
    public class ZoomBuildingInstruction : TutorialInstruction
    {
        [SerializableField("matcher")]
        BuildingMatcher m_matcher;
        
        [SerializableField("zoomSize")]
        private float m_zoomSize;
        
        [SerializableField("zoomDuration")]
        private float m_zoomDuration;
        
        [SerializableField("moveDuration")]
        private float m_moveDuration;
        
        public override void Execute(TutorialController controller)
        {
            var building = GridFacade.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));

            // Zoom and pan are started back to back, so both run together, each with its own
            // duration.
            GridCamera.Instance.ZoomTo(m_zoomSize, m_zoomDuration, Methods.easeOutQuart);
            GridCamera.Instance.MoveTo(building, m_moveDuration, Methods.easeOutQuart);
        }
    }

    /// <summary>
    /// Like ZoomBuildingInstruction, but it pans to a grid cell offset from the building's position
    /// by diffX and diffY, measured in the building's unrotated frame.
    /// </summary>
    [SubClass(TutorialInstructionType.ZOOM_BUILDING_DIFF)]
    [Describe("ズームアップ/建物基準")]
    public class ZoomBuildingDiffInstruction : TutorialInstruction
    {
        [SerializableField("matcher")]
        BuildingMatcher m_matcher;
        
        [SerializableField("zoomSize")]
        private float m_zoomSize;
        
        [SerializableField("zoomDuration")]
        private float m_zoomDuration;
        
        [SerializableField("moveDuration")]
        private float m_moveDuration;
        
        [SerializableField("diffX")]
        private float m_diffX;
        
        [SerializableField("diffY")]
        private float m_diffY;

        public override void Execute(TutorialController controller)
        {
            var building = GridFacade.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));

            var shape = building.model.GetRawShape();
            var pos = building.model.pos;

            // When rotated, the axes swap (diffX moves along y and diffY along x), and each offset
            // is counted back from the far edge at shape - 1. Example: pos (10,5), raw shape
            // (3,2), diffX 1, diffY 0, rotated, gives x = 10 + (2 - 1 - 0) = 11 and y = 5 + (3 - 1
            // - 1) = 6.
            if (building.model.rotation)
            {
                pos.x = pos.x + (shape.y - 1 - Mathf.Round(m_diffY));
                pos.y = pos.y + (shape.x - 1 - Mathf.Round(m_diffX));
            }
            else
            {
                // Unrotated, the offsets are floored and added directly, so the same inputs give
                // (11, 5). The rotated branch rounds instead, so a diffX of 1.6 counts as 2 there
                // but as 1 here.
                pos.x = pos.x + Mathf.Floor(m_diffX);
                pos.y = pos.y + Mathf.Floor(m_diffY);
            }

            GridCamera.Instance.ZoomTo(m_zoomSize, m_zoomDuration, Methods.easeOutQuart);
            // MoveToGrid takes a cell rather than a Building, which lets the camera target the
            // offset cell.
            GridCamera.Instance.MoveToGrid(pos, m_moveDuration, Methods.easeOutQuart);
        }
    }

    /// <summary>
    /// Spotlights the first building that currently has a happening of the configured type.
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_TROUBLEE)]
    [Describe("スポットライト/ハプニング")]
    public class SpotlightOnTroubleeInstruction : SpotlightInstruction
    {
        [SerializableField("happning")]
        HappeningType type;

        [SerializableField("dontMoveCamera")]
        [Optional]
        private bool m_dontMoveCamera;
        
        public override Vector2 GetDefaultOffset()
        {
            return new Vector2(0, 20);
        }
        
        public override Vector2 GetDefaultSize()
        {
            return new Vector2(200, 200);
        }

        public override void Execute(TutorialController controller)
        {
            // Where drops buildings with no happening before the type is read, so the comparison
            // never dereferences a null happening. First still throws if no building has a
            // happening of that type.
            Building building = GridFacade.Instance.buildings.Where(x => x.buildingModel.happening != null)
                .First(x => x.buildingModel.happening.type == type);

            GridCamera.Instance.ZoomTo(240f, 0.5f);
            base.Execute(controller);
            
            if (!m_dontMoveCamera)
            {
                GridCamera.Instance.MoveTo(building, 0.3f, Methods.easeOutQuad);
            }
        }

        public override Vector2 GetPosition()
        {
            Building building = GridFacade.Instance.buildings.Where(x => x.buildingModel.happening != null)
                .First(x => x.buildingModel.happening.type == type);
            var grid = GridFacade.GridToWorld(building.pos);
            var screen = GridCamera.Instance.WorldToScreen(grid);
            var world = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(screen);

            return world;
        }
    }

    /// <summary>
    /// Targets the first building that needs electricity and lacks it. Unlike the matcher-based
    /// spotlights, base Execute runs before the zoom, and the camera always pans.
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_NEED_POWER)]
    [Describe("スポットライト/電力不足")]
    public class FocusNeedPowerBuilding : SpotlightInstruction
    {
        public override Vector2 GetDefaultOffset()
        {
            return new Vector2(0, 20);
        }
        
        public override Vector2 GetDefaultSize()
        {
            return new Vector2(200, 200);
        }

        public override void Execute(TutorialController controller)
        {
            // First throws when every building that requires power is supplied.
            Building building = GridFacade.Instance.buildings.First(x => !x.buildingModel.powerSupplied && x.buildingModel.RequireElectricity());
            base.Execute(controller);
            GridCamera.Instance.ZoomTo(240f, 0.5f);
            GridCamera.Instance.MoveTo(building, 0.3f, Methods.easeOutQuad);
        }
        
        public override Vector2 GetPosition()
        {
            Building building = GridFacade.Instance.buildings.First(x => !x.buildingModel.powerSupplied && x.buildingModel.RequireElectricity());
            var grid = GridFacade.GridToWorld(building.pos);
            var screen = GridCamera.Instance.WorldToScreen(grid);
            var world = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(screen);

            return world;
        }
    }

    /// <summary>
    /// Water counterpart of FocusNeedPowerBuilding, with the same search and the same order of
    /// calls.
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_NEED_WATER)]
    [Describe("スポットライト/水力不足")]
    public class FocusNeedWaterBuilding : SpotlightInstruction
    {
        public override Vector2 GetDefaultOffset()
        {
            return new Vector2(0, 20);
        }
        
        public override Vector2 GetDefaultSize()
        {
            return new Vector2(200, 200);
        }
        
        public override void Execute(TutorialController controller)
        {
            Building building = GridFacade.Instance.buildings.First(x => !x.buildingModel.waterSupplied && x.buildingModel.RequireWater());
            base.Execute(controller);
            GridCamera.Instance.ZoomTo(240f, 0.5f);
            GridCamera.Instance.MoveTo(building, 0.3f, Methods.easeOutQuad);
        }
        
        public override Vector2 GetPosition()
        {
            Building building = GridFacade.Instance.buildings.First(x => !x.buildingModel.waterSupplied && x.buildingModel.RequireWater());
            var grid = GridFacade.GridToWorld(building.pos);
            var screen = GridCamera.Instance.WorldToScreen(grid);
            var world = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(screen);
			
            return world;
        }
    }

    /// <summary>
    /// Targets the first completed, road-connected building that is short of water or power, and
    /// copes with finding none.
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_LESS_ENERGY)]
    [Describe("スポットライト/リソース不足")]
    public class FocusNeedEnergyBuilding : SpotlightInstruction
    {
        public override Vector2 GetDefaultOffset()
        {
            return new Vector2(0, 20);
        }
        
        public override Vector2 GetDefaultSize()
        {
            return new Vector2(200, 200);
        }
        
        public override void Execute(TutorialController controller)
        {
            // && binds tighter than ||, so the test reads: completed && connected && (water
            // required and missing || power required and missing). A building missing both
            // qualifies through either branch.
            Building building = GridFacade.Instance.buildings.FirstOrDefault(x => x.buildingModel.completed && x.buildingModel.isConnectedToRoad && (!x.buildingModel.waterSupplied && x.buildingModel.RequireWater() || !x.buildingModel.powerSupplied && x.buildingModel.RequireElectricity()));
            // With no such building, the error is logged and nothing else runs: no spotlight, no
            // zoom and no pan.
            if (building == null)
            {
                logger.Error("fail FocusNeedEnergyBuilding");
                return;
            }
            
            base.Execute(controller);
            GridCamera.Instance.ZoomTo(240f, 0.5f);
            GridCamera.Instance.MoveTo(building, 0.3f, Methods.easeOutQuad);
        }

        public override Vector2 GetPosition()
        {
            Building building = GridFacade.Instance.buildings.FirstOrDefault(x => x.buildingModel.completed && x.buildingModel.isConnectedToRoad && (!x.buildingModel.waterSupplied && x.buildingModel.RequireWater() || !x.buildingModel.powerSupplied && x.buildingModel.RequireElectricity()));
            if (building == null)
            {
                logger.Error("fail FocusNeedEnergyBuilding");
                // Vector3.zero converts to Vector2.zero here.
                return Vector3.zero;
            }

            var grid = GridFacade.GridToWorld(building.pos);
            var screen = GridCamera.Instance.WorldToScreen(grid);
            var world = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(screen);

            return world;
        }
    }

    /// <summary>
    /// Holds up to four optional matchers. The first building in grid order that any of them
    /// accepts gets the spotlight.
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_GROWING_HOUSE)]
    [Describe("スポットライト/成長住宅")]
    public class SpotlightGrowingHouse : SpotlightInstruction
    {
        [SerializableField("matcher1")]
        [Optional]
        BuildingMatcher m_matcher1;
        
        [SerializableField("matcher2")]
        [Optional]
        BuildingMatcher m_matcher2;
        
        [SerializableField("matcher3")]
        [Optional]
        BuildingMatcher m_matcher3;
        
        [SerializableField("matcher4")]
        [Optional]
        BuildingMatcher m_matcher4;
        
        [Optional]
        [SerializableField("dontMoveCamera")]
        private bool m_dontMoveCamera;
        
        public override Vector2 GetDefaultOffset()
        {
            return new Vector2(0, 20);
        }
        
        public override Vector2 GetDefaultSize()
        {
            return new Vector2(200, 200);
        }

        public override void Execute(TutorialController controller)
        {
            // Unset matchers stay null in the array and are skipped by the null check inside Any.
            var matcher = new BuildingMatcher[] { m_matcher1, m_matcher2, m_matcher3, m_matcher4 };
            
            foreach (var building in GridFacade.Instance.buildings)
            {
                bool isMatch = matcher.Any(x => x != null && x.Match(building.buildingModel));
                // Spotlight, zoom and pan happen only for the first match, and break stops the
                // scan. If nothing matches, Execute does nothing at all.
                if (isMatch)
                {
                    base.Execute(controller);
                    GridCamera.Instance.ZoomTo(240f, 0.5f);
                    GridCamera.Instance.MoveTo(building, 0.3f, Methods.easeOutQuad);
                    break;
                }
            }
        }

        public override Vector2 GetPosition()
        {
            var matcher = new BuildingMatcher[] { m_matcher1, m_matcher2, m_matcher3, m_matcher4 };

            foreach (var building in GridFacade.Instance.buildings)
            {
                bool isMatch = matcher.Any(x => x != null && x.Match(building.buildingModel));
                if (isMatch)
                {
                    var grid = GridFacade.GridToWorld(building.pos);
                    var screen = GridCamera.Instance.WorldToScreen(grid);
                    var world = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(screen);
                    return world;
                }
            }
            // With no match, the result is the origin rather than invalidPosition.
            return Vector3.zero;
        }
    }

    /// <summary>
    /// Ends the current spotlight in one of two ways, chosen by keepGrayOut.
    /// </summary>
    [SubClass(TutorialInstructionType.UNSPOTLIGHT)]
    [Describe("スポットライト/消す")]
    public class UnspotlightInstruction : TutorialInstruction
    {
        [Optional]
        [SerializableField("keepGrayOut")]
        bool m_keepGrayOut;
        
        public override void Execute(TutorialController controller)
        {
            // With keepGrayOut set, the spotlight uses KeepGrayOutUnSpot; otherwise ClearAnimation
            // is called.
            if (m_keepGrayOut)
            {
                controller.spotlight.KeepGrayOutUnSpot();
            }
            else
            {
                controller.spotlight.ClearAnimation();
            }
        }
    }

    /// <summary>
    /// Removes the spotlight first, then plays the controller's gray-out animation.
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_NOTHING)]
    [Describe("スポットライト/グレーアウト")]
    public class SpotlightOnNothing : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            controller.spotlight.Unspotlight();
            controller.GrayOutAnimation();
        }
    }
    
    /// <summary>
    /// Hands the spotlight over to another spotlight instruction over a duration. The optional slot
    /// is passed to Move unchanged.
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_MOVE)]
    [Describe("スポットライト/移動")]
    public class SpotlightMoveInstruction : TutorialInstruction
    {
        [SerializableField("duration")]
		float m_duration;
        
        [Optional]
        [SerializableField("slot")]
		int m_slot;
        
        [SerializableField("next")]
		SpotlightInstruction m_next;

        public override void Execute(TutorialController controller)
        {
            controller.spotlight.Move(m_next, m_duration, m_slot);
        }
    }

    /// <summary>
    /// Not tied to a tutorial type: it is built in code from a source and a target spotlight and
    /// reports an interpolated spotlight. The parameterless constructor leaves both spotlights
    /// unset, so the properties below rely on the three-argument constructor.
    /// </summary>
    public class SpotlightAnimateInstruction : SpotlightInstruction
    {
        SpotlightInstruction m_from;
        SpotlightInstruction m_to;

        float m_startAt;
        float m_duration;

        public SpotlightAnimateInstruction()
        {

        }

        public SpotlightAnimateInstruction(SpotlightInstruction from, SpotlightInstruction to, float duration)
        {
            m_from = from;
            m_to = to;
            // Time.time at construction marks the start of the blend.
            m_startAt = Time.time;
            m_duration = duration;
        }

        /// <summary>
        /// Progress is clamped to [0,1]. Example: started at 10.0 with duration 0.5, it is 0.5 at
        /// time 10.25 and stays 1 from 10.5 on.
        /// </summary>
        float value
        {
            get
            {
                return Mathf.Clamp01((Time.time - m_startAt) / m_duration);
            }
        }

        public override SpotlightShapeType shape
        {
            get
            {
                // The shape switches to the target's at once; only size and position are blended.
                return m_to.shape;
            }
        }
        
        public override Vector2 size
        {
            get
            {
                // At a progress of 0.5 between sizes (200,200) and (130,130), this gives
                // (165,165).
                return Vector2.Lerp(m_from.size, m_to.size, value);
            }
        }
        
        public override Vector3 position
        {
            get
            {
                // Both positions are read on every access, so a moving source or target is
                // followed during the blend.
                return Vector3.Lerp(m_from.position, m_to.position, value);
            }
        }
    }

    /// <summary>
    /// Spotlights a UI element registered with TransformMarker under the enum value's name.
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_UI)]
    [Describe("スポットライト/UI")]
    public class SpotlightOnUI : SpotlightInstruction
    {
        [SerializableField("componentUi")]
        SpotlightUIType m_componentType;
        
        public override Vector2 GetDefaultSize()
        {
            return new Vector2(130, 130);
        }
        public override Vector2 GetPosition()
        {
            // When no marker is registered under that name, invalidPosition is returned.
            if(TransformMarker.Retrieve(m_componentType.ToString()) != null)
            {
                return TransformMarker.Retrieve(m_componentType.ToString()).myTransform.position;
            }
            return invalidPosition;
        }
    }

    /// <summary>
    /// Store building entry. The lock field feeds the locked property, which the base reads when
    /// deciding whether to call tutorialLocker.
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_STORE_ITEM)]
    [Describe("スポットライト/ストアアイテム")]
    public class SpotlistOnStoreBuildingItem : SpotlightOnStoreItem
    {
        [SerializableField("storeID")]
        Def<StoreBuildingDef>.Ref m_store;

        [Optional]
        [SerializableField("lock")]
        bool m_locked;
        
        public override IStoreItem store
        {
            get
            {
                return m_store.Value;
            }
        }

        public override bool locked
        {
            get
            {
                return m_locked;
            }
        }
    }

    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_STORE_LAND)]
    [Describe("スポットライト/土地アイテム")]
    public class SpotlistOnStoreLandItem : SpotlightOnStoreItem
    {
        /// <summary>
        /// The land entry is always the first StoreLandDef defined; First throws if none exist.
        /// </summary>
        public override IStoreItem store
        {
            get
            {
                return Def<StoreLandDef>.GetAll().First();
            }
        }
        
        [Optional]
        [SerializableField("lock")]
        bool m_locked;

        public override bool locked
        {
            get
            {
                return m_locked;
            }
        }
    }
    
    /// <summary>
    /// Base for spotlights on an entry in the build panel's scrolling list, drawn as a 200 by 430
    /// quad.
    /// </summary>
    public abstract class SpotlightOnStoreItem : SpotlightInstruction
    {
        public abstract IStoreItem store { get; }
        public abstract bool locked { get; }
        
        public override SpotlightShapeType GetDefaultShape()
        {
            return SpotlightShapeType.QUAD;
        }
        public override Vector2 GetDefaultSize()
        {
            return new Vector2(200, 430);
        }

        /// <summary>
        /// Finds the "TutorialItem" scroller and requires it to sit inside a PanelBuild. It may
        /// lock the panel to this store item, then returns the matching entry's position once
        /// showChecker passes. A failure at any step yields invalidPosition.
        /// </summary>
        public override Vector2 GetPosition()
        {
            if(TransformMarker.Retrieve("TutorialItem") != null)
            {
                Transform transform = TransformMarker.Retrieve("TutorialItem").myTransform;
                IEnumerable<GameObject> items = transform.GetComponent<Scroller>().GetObjects();
                if (transform.GetComponentInParent<PanelBuild>() == null)
                {
                    return invalidPosition;
                }

                // Locking is considered when the user can pay the item's price or when the
                // BUY_FREE feature is off. With locked set, tutorialLocker(store) is called, and
                // this happens on every GetPosition call, not once.
                if (facade.currentUser.IsPayable(store.GetPrice(facade.currentUser)) || !(bool)facade.features[FeatureType.BUY_FREE])
                {
                    if (locked)
                    {
                        var obj = transform.GetComponentInParent<PanelBuild>();
                        obj.GetComponent<PanelBuild>().tutorialLocker(store);
                    }
                }

                // The list entries are searched only when showChecker returns true.
                if (transform.GetComponentInParent<PanelBuild>().showChecker())
                {

                    foreach (GameObject item in items)
                    {
                        if (store == item.GetDynamicScrollContext())
                        {
                            Vector3 itempos =item.transform.position;
                            // Shifts the entry's position by +7 in x and -24 in y; for example, an
                            // entry at (100, 300, 0) gives (107, 276, 0).
                            return new Vector3(itempos.x + 7f, itempos.y - 24f,itempos.z);
                        }
                    }
                }
            }
            return invalidPosition;
        }
    }

    /// <summary>
    /// Spotlights a store building entry in the same build panel list, using a 220 by 90 quad with
    /// a default offset of (10, -55).
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_STORE_ITEM_INFO)]
    [Describe("スポットライト/ストアアイテムのInfoボタン")]
    public class SpotlightOnStoreItemInfo : SpotlightInstruction
    {
        [SerializableField("storeID")]
        Def<StoreBuildingDef>.Ref m_store;
        
        StoreBuildingDef store
        {
            get
            {
                return m_store.Value;
            }
        }

        public override SpotlightShapeType GetDefaultShape()
        {
            return SpotlightShapeType.QUAD;
        }
        
        public override Vector2 GetDefaultSize()
        {
            return new Vector2(220, 90);
        }
        
        public override Vector2 GetDefaultOffset()
		{
			return new Vector2(10, -55);
		}
        
        public override Vector2 GetPosition()
        {
            if(TransformMarker.Retrieve("TutorialItem") != null)
            {
                Transform transform = TransformMarker.Retrieve("TutorialItem").myTransform;
                IEnumerable<GameObject> items = transform.GetComponent<Scroller>().GetObjects();
                if (transform.GetComponentInParent<PanelBuild>() == null)
                {
                    return invalidPosition;
                }

                if(transform.GetComponentInParent<PanelBuild>().showChecker())
                {
                    foreach (GameObject item in items)
                    {
                        // The as cast yields null for entries that are not StoreBuildingDef, and
                        // those entries are skipped.
                        StoreBuildingDef itemStore = item.GetDynamicScrollContext() as StoreBuildingDef;
                        if (itemStore != null && store == itemStore)
                        {
                            // Unlike SpotlightOnStoreItem, this returns the entry's own position
                            // with no shift added.
                            return item.transform.position;
                        }
                    }
                }
            }
            return invalidPosition;
        }
    }
    
    /// <summary>
    /// Spotlights the transform registered as "PRODUCE_PANEL" with a 520 by 220 quad, or returns
    /// invalidPosition when it is absent.
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_PRODUCE_PANEL)]
    [Describe("スポットライト/生産パネル")]
    public class SpotlightOnProduceItem : SpotlightInstruction
    {
        public override SpotlightShapeType GetDefaultShape()
        {
            return SpotlightShapeType.QUAD;
        }
        public override Vector2 GetDefaultOffset()
        {
            return new Vector2(25, 0);
        }
        
        public override Vector2 GetDefaultSize()
        {
            return new Vector2(520, 220);
        }

        public override Vector2 GetPosition()
        {
            if(TransformMarker.Retrieve("PRODUCE_PANEL") != null)
            {
                return TransformMarker.Retrieve("PRODUCE_PANEL").myTransform.position;
            }
            return invalidPosition;
        }
    }
}
