/*
 * Tests building rules against a started session whose user begins with 1000 coins and owns the
 * shops shop-a and shop-b. The tests cover store prices that rise with the number of shops owned
 * and are not charged when unaffordable, construction that completes after its time and then earns
 * coins to collect, and a level-up that charges its cost and finishes after its duration. Time
 * moves only through world.Advance, so every expected number follows from the session's fixed
 * start data.
 */
using System.Linq;
using President.Models;
using President.Models.Defs;
using Xunit;

namespace President.Tests {
	public class BuildingRulesTests {
		/// <summary>
		/// First throws when no building has the hash, so a missing fixture shop fails the test at
		/// once.
		/// </summary>
		static BuildingModel Building(Session session, string hash) {
			return session.buildings.First(x => x.hash == hash);
		}

		[Fact]
		public void BuildingPaysTheStorePriceAndAPriceBeyondTheCoinsIsNotCharged() {
			using (var world = new GameWorld()) {
				var user = world.StartSession().user;
				var store = Def<StoreBuildingDef>.Get(1);

				// The user owns two shops: the third costs 500 + 500 * 0.5.
				var price = store.GetPrice(user);
				// Paying 750 from the starting 1000 leaves the 250 checked below.
				Assert.Equal(750, (int)price.coin);
				var build = user.Execute(new StartBuildingAction(price, store, 8, 0, false, false));
				Assert.Equal(250, user.coin);
				// The new building is in the user's list as soon as the action runs.
				Assert.Contains(build.model, user.buildings);

				// The fourth costs 500 + 4 * 500 * 0.5, more than the 250 coins left.
				var dearer = store.GetPrice(user);
				Assert.Equal(1500, (int)dearer.coin);
				// The result is compared by reference, so PayableResult values are shared
				// instances.
				Assert.Same(PayableResult.InsufficientCoin, user.IsPayable(dearer));
				user.Execute(new StartBuildingAction(dearer, store, 0, 6, false, false));
				// Executing the unaffordable build does not throw, and it charges nothing: the
				// coins stay at 250.
				Assert.Equal(250, user.coin);
			}
		}

		[Fact]
		public void ConstructionFinishesWhenItsTimeIsUpAndThenEarnsCoinsToCollect() {
			using (var world = new GameWorld()) {
				var session = world.StartSession();
				var user = session.user;
				var shop = Building(session, "shop-b");

				// Started 10 s ago; level 1 takes 60 s.
				Assert.False(shop.isCompletable);
				// The 50 seconds added to the 10 already elapsed reach the 60 seconds needed.
				world.Advance(50);
				Assert.True(shop.isCompletable);
				user.Execute(new FinishBuildingAction(shop));
				Assert.True(shop.completed);
				// Coins start to accrue only from completion, so none are ready right after it.
				Assert.Equal(0, shop.GetCollectableCoins(user));

				// 50 coins pile up evenly over 100 s.
				world.Advance(40);
				// 40 of the 100 seconds have passed, and 40% of 50 coins gives 20.
				Assert.Equal(20, shop.GetCollectableCoins(user));
				world.Advance(200);
				// At 240 seconds the amount stops at 50 rather than growing to 120.
				Assert.Equal(50, shop.GetCollectableCoins(user));

				user.Execute(new CollectAction(user, shop));
				// The starting 1000 plus the 50 collected.
				Assert.Equal(1050, user.coin);
				Assert.Equal(0, shop.GetCollectableCoins(user));
			}
		}

		[Fact]
		public void LevelUpChargesTheNextLevelsCostAndTakesTheLevelWhenItsTimeIsUp() {
			using (var world = new GameWorld()) {
				var session = world.StartSession();
				var user = session.user;
				var shop = Building(session, "shop-a");

				var next = BuildingParameterDef.GetNext(shop.buildingParam);
				// The price passed is empty, yet 300 coins go (1000 down to 700), so the cost is
				// taken from the next level's parameters.
				user.Execute(new StartLevelUpBuildingAction(user, new PriceModel(), shop, next));
				Assert.Equal(700, user.coin);
				Assert.True(shop.isPromoting);

				// Level 2 takes 120 s.
				world.Advance(119);
				// 119 seconds is not enough and exactly 120 is enough, so the completion check
				// includes the boundary.
				Assert.False(shop.isPromotionCompletable);
				world.Advance(1);
				Assert.True(shop.isPromotionCompletable);
				user.Execute(new FinishLevelUpBuildingAction(shop));
				Assert.Equal(2, shop.level);
				Assert.False(shop.isPromoting);
				// After finishing, the building holds the very parameter object returned by
				// GetNext.
				Assert.Same(next, shop.buildingParam);
			}
		}
	}
}
