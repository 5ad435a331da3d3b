/*
 * Checks rewards and missions. Reward lists are read from a LevelDef as typed reward objects.
 * Granting them adds coins and adds items only up to the storage limit, unless forced. A mission
 * counts its condition only after it is started and pays its rewards when finished. The coin sums
 * show a starting balance of 1000.
 */
using System.Linq;
using President.Models;
using President.Models.Defs;
using Xunit;

namespace President.Tests {
	public class RewardAndMissionTests {
		[Fact]
		public void RewardListOfADefIsReadAsTheSubclassesItsLabelsName() {
			using (new GameWorld()) {
				var rewards = Def<LevelDef>.Get(1).rewards;

				// Each entry is created as the reward subclass its label names.
				var coin = Assert.IsType<CoinReward>(rewards[0]);
				Assert.Equal(100, coin.value);
				var item = Assert.IsType<ItemReward>(rewards[1]);
				Assert.Same(Def<ItemDef>.Get(1), item.item);
				Assert.Equal(3, item.value);
			}
		}

		[Fact]
		public void RewardsGiveCoinsAndAsManyItemsAsStorageHasRoomFor() {
			using (var world = new GameWorld()) {
				var user = world.StartSession().user;
				var ticket = Def<ItemDef>.Get(1);
				var rewards = Def<LevelDef>.Get(1).rewards;

				user.GetRewards(rewards);
				// 1000 starting coins plus the 100 coin reward.
				Assert.Equal(1100, user.coin);
				Assert.Equal(3, user.items.GetCount(ticket));

				// Storage holds 4 items: one more fits, unless the rewards are forced in.
				user.GetRewards(rewards);
				// 3 held plus 3 offered, but only 1 fits within the limit of 4.
				Assert.Equal(4, user.items.GetCount(ticket));
				user.GetRewards(rewards, true);
				// Forced rewards ignore the limit: 4 + 3 = 7 items, and coins reach 1100 + 100 +
				// 100 = 1300.
				Assert.Equal(7, user.items.GetCount(ticket));
				Assert.Equal(1300, user.coin);
			}
		}

		[Fact]
		public void MissionCountsItsConditionAndGivesItsRewardsWhenFinished() {
			using (var world = new GameWorld()) {
				var session = world.StartSession();
				var user = session.user;
				var mission = session.missions.First();

				// Visits before the mission is accepted do not count.
				session.missions.CheckCondition<VisitFriendCondition>();
				user.Execute(new StartMissionAction(mission));
				Assert.True(mission.started);

				session.missions.CheckCondition<VisitFriendCondition>();
				// One counted visit is not enough; the second one makes the mission ready.
				Assert.False(mission.isReadyForFinish);
				session.missions.CheckCondition<VisitFriendCondition>();
				Assert.True(mission.isReadyForFinish);

				user.Execute(new FinishMissionAction(mission));
				Assert.True(mission.finished);
				// 1000 plus the mission's 150 coins.
				Assert.Equal(1150, user.coin);
				Assert.Equal(3, user.items.GetCount(Def<ItemDef>.Get(1)));
			}
		}
	}
}
