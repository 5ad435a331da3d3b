/*
 * Holds a cost or reward in coin, gold, battle points, development points and items, and derives
 * new amounts from it. Every arithmetic method returns a fresh PriceModel built through the
 * constructors, so the receiver is left unchanged. The list helpers in ItemsExtensions do the
 * per-item work on new ItemModel entries. TimeBoostGold turns a duration into a gold cost through
 * a four-band curve, and a unit test checks that curve against expected values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models {
	public class PriceModel {
		/// <summary>
		/// A shared instance, which TimeBoostGold returns for negative spans instead of a new
		/// object.
		/// </summary>
		public static readonly PriceModel Empty = new PriceModel(0, 0, 0);

		[SerializableField("coin")]
		public XorInt coin;
	
		[SerializableField("gold")]
		public XorInt gold;
	
		[SerializableField("point", "バトルポイント")]
		public XorInt point;

		[SerializableField("developPoint", "開発ポイント")]
		public XorInt developPoint;

		/// <summary>
		/// Starts as an empty list, so Add, Sub, Mul and Div on a price without items work on a
		/// list. Those helpers return null for a null list.
		/// </summary>
		[SerializableField("items", "資産アイテム"), Optional]
		public List<ItemModel> items = new List<ItemModel>();

		public PriceModel() { }

		/// <summary>
		/// Sets coin, gold and point only. developPoint keeps its default and items keeps the empty
		/// list.
		/// </summary>
		public PriceModel(int coin, int gold, int point) {
			this.coin = (XorInt)coin;
			this.gold = (XorInt)gold;
			this.point = (XorInt)point;
		}

		/// <summary>
		/// Copies every item into a new ItemModel, so the new price never shares entries with the
		/// caller's list; a null list becomes empty. developPoint is not set here either, so
		/// results of the arithmetic methods leave it at its default.
		/// </summary>
		public PriceModel(int coin, int gold, int point, List<ItemModel> items) {
			this.coin = (XorInt)coin;
			this.gold = (XorInt)gold;
			this.point = (XorInt)point;
			if (items != null) {
				var arr = new List<ItemModel>();
				foreach (var item in items) {
					arr.Add(new ItemModel(item.item, item.count));
				}
				this.items = arr;
			}
			else {
				this.items = new List<ItemModel>();
			}
		}

		public PriceModel(PriceModel price) : this ((int)price.coin , (int)price.gold, (int)price.point, price.items) { }

		public bool isCoinPrice {
			// True only for a positive coin amount with zero gold, zero point and no items.
			// developPoint is not considered.
			get { return (int)coin > 0 && (int)gold == 0 && (int)point == 0 && (items == null || items.Count == 0); }
		}

		public PriceModel DiscountCoin(float rate) {
			// The scaled coin is truncated toward zero; for example, 99 coins at rate 0.5 give 49.
			return new PriceModel((int)(((int)coin) * rate), (int)gold, (int)point, items);
		}

		public PriceModel Add(PriceModel addModel) {
			// Items are merged by item: counts of matching entries are added together and new
			// items are appended.
			return new PriceModel((int)coin + (int)addModel.coin, (int)gold + (int)addModel.gold, (int)point + (int)addModel.point, items.Merge(addModel.items));
		}
		
		public PriceModel Sub(PriceModel mulModel) {
			// Items in the argument that the receiver lacks are ignored, so the result lists only
			// the receiver's items.
			return new PriceModel((int)coin - (int)mulModel.coin, (int)gold - (int)mulModel.gold, (int)point - (int)mulModel.point, items.Sub(mulModel.items));
		}
		
		public PriceModel Mul(int value) {
			return new PriceModel((int)coin * value, (int)gold * value, (int)point * value, items.Mul(value));
		}

		public PriceModel Div(int value) {
			// Integer division truncates each amount; for example, 7 coins divided by 2 give 3.
			return new PriceModel((int)coin / value, (int)gold / value, (int)point / value, items.Div(value));
		}
		
		public PriceModel AddCoin(int value) {
			return new PriceModel((int)coin + value, (int)gold, (int)point, items);
		}

		public PriceModel AddGold(int value) {
			return new PriceModel((int)coin, (int)gold + value, (int)point, items);
		}
		
		public PriceModel AddPoint(int value) {
			return new PriceModel((int)coin, (int)gold, (int)point + value, items);
		}

		// 【ユーザー決定】
		// ＜金額計算の説明＞
		// 短い時間から順に、
		//  ・1時間以内('21)
		//  ・4時間以内'21-240
		//  ・1日以内'240-1440
		//  ・1日から'1440
		// の4段階があり、当面以下の計算式で処理を作る。
		// ※2014/4/2版
		// （1）1時間以内の計算式
		//  y=0.4xx
		// （2）4時間以内の計算式
		//  y=0.20666666666666667xx+11.6
		// （3）1日以内の計算式
		//  y=0.11566666666666667xx+33.44
		// （4）1日から計算式
		//  y=10*((x/5)^0.533)-4.5767

		public static PriceModel TimeBoostGold(TimeSpan span) {
			// A negative span costs nothing. A zero span falls into the first band and yields 0
			// gold.
			if (TimeSpan.Zero > span) {
				return PriceModel.Empty;
			}

			double goldDouble = 0d;
			// Each band's upper bound is inclusive. Exactly 60 minutes gives ceil(0.4 * 60) = 24,
			// and 120 minutes gives ceil(24.8 + 11.6) = 37. Past a day, 2880 minutes gives ceil(10
			// * 576^0.533 - 4.5767) ≈ ceil(291.4) = 292.
			if (span <= TimeSpan.FromMinutes(60d)) {
				// * 1時間以内('21)
				goldDouble = Math.Ceiling(0.4 * span.TotalMinutes);
			}
			else if (span <= TimeSpan.FromMinutes(240)) {
				// * 4時間以内'21-240
				goldDouble = Math.Ceiling(0.20666666666666667 * span.TotalMinutes + 11.6);
			}
			else if (span <= TimeSpan.FromMinutes(1440)) {
				// * 1日以内'240-1440
				goldDouble = Math.Ceiling(0.11566666666666667 * span.TotalMinutes + 33.44);
			}
			else {
				// * 1日から'1440
				goldDouble = Math.Ceiling(10 * Math.Pow(span.TotalMinutes / 5, 0.533) - 4.5767);
			}

			var price = new PriceModel(0, (int)goldDouble, 0);
			return price;
		}
	}

	public static class ItemsExtensions {
		/// <summary>
		/// Each count is multiplied and truncated back to int. A null list stays null.
		/// </summary>
		public static List<ItemModel> Mul(this List<ItemModel> items, int val) {
			if (items == null) return null;
			return items.Select (x => {
				return new ItemModel(x.item, (int)(x.count * val));
			}).ToList();
		}
		
		/// <summary>
		/// The receiver's entries are copied first, so its list is not changed. Each entry of other
		/// then adds to the copy with the same item, or is appended if there is none.
		/// </summary>
		public static List<ItemModel> Merge(this List<ItemModel> items, List<ItemModel> other) {
			if (items == null) return null;

			var dest = new List<ItemModel>(items.Select(x => {
				return new ItemModel(x.item, x.count);
			}));
			foreach (var o in other) {
				var match = dest.Find(x => {
					return x.item == o.item;
				});
				if (match != null) {
					match.count += (int)o.count;
				}
				else {
					dest.Add (new ItemModel(o.item, o.count));
				}
			}
			return dest;
		}

		/// <summary>
		/// Only items already in the receiver are reduced, and counts can go negative; for example,
		/// 2 minus 5 gives -3.
		/// </summary>
		public static List<ItemModel> Sub(this List<ItemModel> items, List<ItemModel> other) {
			if (items == null) return null;
			
			var dest = new List<ItemModel>(items.Select(x => {
				return new ItemModel(x.item, x.count);
			}));
			foreach (var o in other) {
				var match = dest.Find(x => {
					return x.item == o.item;
				});
				if (match != null) {
					match.count -= (int)o.count;
				}
			}
			return dest;
		}

		/// <summary>
		/// Integer division truncates each count, so 5 divided by 2 gives 2. CeilDiv below rounds
		/// up instead and gives 3.
		/// </summary>
		public static List<ItemModel> Div(this List<ItemModel> items, int value) {
			if (items == null) return null;
			return items.Select (x => {
				return new ItemModel(x.item, (int)(x.count / value));
			}).ToList();
		}

		public static List<ItemModel> CeilDiv(this List<ItemModel> items, int value) {
			if (items == null) return null;
			return items.Select (x => {
				return new ItemModel(x.item, Mathf.CeilToInt((float)x.count / (float)value));
			}).ToList();
		}

		#region Unit Test
		/// <summary>
		/// Checks TimeBoostGold at sample durations in minutes, including each band boundary.
		/// Mismatches show only in the log, because the Validate results are not collected.
		/// </summary>
		[UnitTest]
		static void Test() {
			var datum = new List<TimeToGoldValidator> () {
				new TimeToGoldValidator(01.000,  1),
				new TimeToGoldValidator(04.083333333, 2),
				new TimeToGoldValidator(05.000, 2),
				new TimeToGoldValidator(07.200, 3),
				new TimeToGoldValidator(15.000, 6),
				new TimeToGoldValidator(30.000, 12),
				new TimeToGoldValidator(45.000, 18),
				new TimeToGoldValidator(60.000, 24),
				new TimeToGoldValidator(120.000, 37),
				new TimeToGoldValidator(180.000, 49),
				new TimeToGoldValidator(240.000, 62),
				new TimeToGoldValidator(300.000, 69),
				new TimeToGoldValidator(360.000, 76),
				new TimeToGoldValidator(420.000, 83),
				new TimeToGoldValidator(480.000, 89),
				new TimeToGoldValidator(540.000, 96),
				new TimeToGoldValidator(600.000, 103),
				new TimeToGoldValidator(660.000, 110),
				new TimeToGoldValidator(720.000, 117),
				new TimeToGoldValidator(780.000, 124),
				new TimeToGoldValidator(840.000, 131),
				new TimeToGoldValidator(900.000, 138),
				new TimeToGoldValidator(960.000, 145),
				new TimeToGoldValidator(1020.000, 152),
				new TimeToGoldValidator(1080.000, 159),
				new TimeToGoldValidator(1140.000, 166),
				new TimeToGoldValidator(1200.000, 173),
				new TimeToGoldValidator(1260.000, 180),
				new TimeToGoldValidator(1320.000, 187),
				new TimeToGoldValidator(1380.000, 194),
				new TimeToGoldValidator(1440.000, 200),
				new TimeToGoldValidator(1500.000, 205),
				new TimeToGoldValidator(1560.000, 209),
				new TimeToGoldValidator(1620.000, 214),
				new TimeToGoldValidator(1680.000, 218),
				new TimeToGoldValidator(1740.000, 222),
				new TimeToGoldValidator(1800.000, 226),
				new TimeToGoldValidator(1860.000, 230),
				new TimeToGoldValidator(1920.000, 234),
				new TimeToGoldValidator(1980.000, 238),
				new TimeToGoldValidator(2040.000, 242),
				new TimeToGoldValidator(2100.000, 246),
				new TimeToGoldValidator(2160.000, 250),
				new TimeToGoldValidator(2220.000, 254),
				new TimeToGoldValidator(2280.000, 257),
				new TimeToGoldValidator(2340.000, 261),
				new TimeToGoldValidator(2400.000, 265),
				new TimeToGoldValidator(2460.000, 268),
				new TimeToGoldValidator(2520.000, 272),
				new TimeToGoldValidator(2580.000, 275),
				new TimeToGoldValidator(2640.000, 279),
				new TimeToGoldValidator(2700.000, 282),
				new TimeToGoldValidator(2760.000, 285),
				new TimeToGoldValidator(2820.000, 289),
				new TimeToGoldValidator(2880.000, 292),

				new TimeToGoldValidator(4320.000, 363),
				new TimeToGoldValidator(5760.000, 424),
				new TimeToGoldValidator(7200.000, 478),
				new TimeToGoldValidator(8640.000, 528),
				new TimeToGoldValidator(10080.000, 573),
				new TimeToGoldValidator(11520.000, 616),
			};
			datum.ForEach(x => {
				x.Validate();
			});
		}

		/// <summary>
		/// Pairs a duration in minutes with its expected gold; for example, 4.083333333 minutes
		/// expects ceil(0.4 * 4.0833) = ceil(1.63) = 2.
		/// </summary>
		class TimeToGoldValidator {
			private TimeSpan m_span;
			private int m_gold;

			public TimeToGoldValidator (double minutes, int gold){
				m_span = TimeSpan.FromMinutes(minutes);
				m_gold = gold;
			}

			public bool Validate() {
				var result = PriceModel.TimeBoostGold(m_span);
				var gold = result.gold;
				Debug.Log (m_span.TotalMinutes + "min -->" + gold + " gold [expect:" + m_gold + "]");
				return m_gold == (int)gold;
			}
		}

		#endregion UnitTest
	}
}
