/*
 * Checks the grid's placement rule by moving one temporary shop to several cells and asking the
 * grid facade whether it may stand there. The result names the reason for a refusal: collision or
 * the buildable range. A real store is then built to show that it blocks cells, and a placed
 * building is passed in the ignore list to show that it does not collide with itself.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using UnityEngine;
using Xunit;

namespace President.Tests {
	public class GridTests {
		[Fact]
		public void BuildingIsPlacedOnFreeReleasedLandAndRefusedOnOccupiedOrUnreleasedCells() {
			using (var world = new GameWorld()) {
				var session = world.StartSession();
				var user = session.user;
				var facade = GameWorld.AddGrid(session);
				var shop = new TemporaryBuildingModel(user.Reference, Def<BuildingParameterDef>.Get(1), true);
				// Moves the same shop to (x, y) and checks it with an empty ignore list, so every
				// building on the grid counts.
				System.Func<int, int, CheckPlacableResult> placeAt = (x, y) => {
					shop.pos = new Vector2(x, y);
					return facade.IsPlacable(shop, new List<IBuildingModel>());
				};

				// The shops stand on (2,2)-(3,3) and (6,6)-(7,7); cells 0 to 9 are released.
				Assert.Same(CheckPlacableResult.Succeeded, placeAt(4, 4));
				Assert.Same(CheckPlacableResult.FailedByCollision, placeAt(3, 1));
				// Row 9 is released, but the shop's footprint starting at x 9 reaches past the
				// released cells.
				Assert.Same(CheckPlacableResult.FailedByBuildableRange, placeAt(9, 4));
				Assert.Same(CheckPlacableResult.FailedByBuildableRange, placeAt(12, 12));

				var store = Def<StoreBuildingDef>.Get(1);
				user.Execute(new StartBuildingAction(store.GetPrice(user), store, 4, 4, false, false));
				// The store built at (4,4) now covers the cell the shop would use at (5,5).
				Assert.Same(CheckPlacableResult.FailedByCollision, placeAt(5, 5));
				// A building being moved is no obstacle to itself.
				var placed = session.buildings.GetAt(new Vector2(4, 4));
				// The ignore list excludes the building itself from the collision check.
				Assert.Same(CheckPlacableResult.Succeeded, facade.IsPlacable(placed, new List<IBuildingModel> { placed }));
			}
		}
	}
}
