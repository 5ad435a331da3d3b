using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// The buildings a player takes into a match: buildings of the field, by hash, and buildings
	/// in storage, by parameter, one entry each.
	/// </summary>
	public class Deck
	{
		[SerializableField("fields"), Optional]
		protected List<string> m_fields = new List<string>();

		[SerializableField("params"), Optional]
		protected List<int> m_params = new List<int>();

		/// <summary>
		/// The hashes of the field buildings in the deck.
		/// </summary>
		public List<string> fields
		{
			get { return m_fields; }
		}

		public bool IsEmpty()
		{
			return m_fields.Count == 0 && m_params.Count == 0;
		}

		public void Add(CollectionManager<BuildingModel>.Ref building)
		{
			m_fields.Add(building.hash);
		}

		public void Add(Def<BuildingParameterDef>.Ref param)
		{
			m_params.Add(param.id);
		}

		public int GetCount(CollectionManager<BuildingModel>.Ref building)
		{
			return m_fields.Count(x => x == building.hash);
		}

		public int GetCount(Def<BuildingParameterDef>.Ref param)
		{
			return m_params.Count(x => x == param.id);
		}

		/// <summary>
		/// Takes out one entry of the building.
		/// </summary>
		public void Remove(CollectionManager<BuildingModel>.Ref building)
		{
			m_fields.Remove(building.hash);
		}

		public void Remove(Def<BuildingParameterDef>.Ref param)
		{
			m_params.Remove(param.id);
		}

		/// <summary>
		/// The sum of the stock costs of the buildings in the deck. Field buildings no longer in the
		/// user's city count nothing.
		/// </summary>
		public int GetTotalCost(UserModel user)
		{
			var buildings = user.buildings ?? (Session.current != null ? Session.current.buildings : null);
			int cost = 0;
			foreach (var hash in m_fields)
			{
				var building = buildings != null ? buildings.GetByHash(hash) : null;
				if (building != null)
				{
					cost += building.def.stockCost;
				}
			}
			foreach (var id in m_params)
			{
				var param = Def<BuildingParameterDef>.SafeGet(id);
				if (param != null)
				{
					cost += param.building.stockCost;
				}
			}
			return cost;
		}

		/// <summary>
		/// The decks as the deck screen has them: one deck for each deck of the screen, holding the
		/// buildings set in it.
		/// </summary>
		public static List<Deck> CreateDeckList(ViewModels.DeckViewModel view)
		{
			var decks = new List<Deck>();
			for (int index = 0; index < view.deckCount; index++)
			{
				var deck = new Deck();
				foreach (var building in view.buildings.Where(x => x.IsSetDeck(index)))
				{
					var field = building as ViewModels.FieldTargetBuildingViewModel;
					if (field != null)
					{
						deck.Add(field.building);
					}
					else
					{
						deck.Add(building.model.Reference);
					}
				}
				decks.Add(deck);
			}
			return decks;
		}

		/// <summary>
		/// The deck as buildings that come into storage during a match: the entries are handed out
		/// in waves evenly spread over the duration, the first wave at once. Field buildings no
		/// longer in the user's city are left out.
		/// </summary>
		public IEnumerable<ReservedStorageBuildingModel> ToReservation(UserModel user, DateTime startAt, TimeSpan duration, int waves)
		{
			var buildings = user.buildings ?? (Session.current != null ? Session.current.buildings : null);
			var entries = new List<BuildingParameterDef>();
			foreach (var hash in m_fields)
			{
				var building = buildings != null ? buildings.GetByHash(hash) : null;
				if (building != null)
				{
					entries.Add(building.buildingParam);
				}
			}
			foreach (var id in m_params)
			{
				var param = Def<BuildingParameterDef>.SafeGet(id);
				if (param != null)
				{
					entries.Add(param);
				}
			}
			waves = Math.Max(1, waves);
			for (int i = 0; i < entries.Count; i++)
			{
				int wave = i * waves / entries.Count;
				var displayedAt = startAt + TimeSpan.FromTicks(duration.Ticks / waves * wave);
				yield return new ReservedStorageBuildingModel(entries[i], 1, displayedAt);
			}
		}
	}
}
