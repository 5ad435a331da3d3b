using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// The pool of buildings edit mode lays out: one row for every building the user has, on the
	/// field or in storage. Taking a row makes a new building model placed where it is wanted, and
	/// putting the model back frees the row. A row of a field building has the building's hash, so a
	/// taken model can be matched to the building it stands for.
	/// </summary>
	public class TemporaryBuildings
	{
		class Row
		{
			public string hash;
			public Def<BuildingParameterDef>.Ref param;
			public bool completed;
			// The hash of the model made from the row while it is taken.
			public string takenBy;
		}

		readonly List<Row> m_rows = new List<Row>();

		public TemporaryBuildings()
		{
		}

		public TemporaryBuildings(IEnumerable<BuildingModel> fieldBuildings, StorageBuildings storageBuildings)
		{
			foreach (var building in fieldBuildings)
			{
				m_rows.Add(new Row { hash = building.hash, param = building.buildingParam.Reference, completed = building.completed });
			}
			if (storageBuildings != null)
			{
				foreach (var stored in storageBuildings)
				{
					for (int i = 0; i < stored.count; i++)
					{
						m_rows.Add(new Row { hash = HashGenerator.defaultGenerator.Generate(), param = stored.def.Reference, completed = true });
					}
				}
			}
		}

		/// <summary>
		/// Every building parameter the pool has rows of.
		/// </summary>
		public IEnumerable<Def<BuildingParameterDef>.Ref> GetParams()
		{
			return m_rows.Select(x => x.param).Distinct().ToList();
		}

		/// <summary>
		/// The rows of the parameter not taken.
		/// </summary>
		public int GetCount(Def<BuildingParameterDef>.Ref param)
		{
			return m_rows.Count(x => x.takenBy == null && x.param.id == param.id);
		}

		/// <summary>
		/// Takes a free row of the parameter as a building standing at x, y; null when none is free.
		/// </summary>
		public BuildingModel Take(Def<BuildingParameterDef>.Ref param, int x, int y, bool rotation, UserModel user)
		{
			var row = m_rows.FirstOrDefault(r => r.takenBy == null && r.param.id == param.id);
			return row != null ? Take(row, x, y, rotation, user) : null;
		}

		/// <summary>
		/// Takes a free row of the parameter that stands for one of the field buildings, as a
		/// building where that one stood; null when there is none.
		/// </summary>
		public BuildingModel TakeFromField(Def<BuildingParameterDef>.Ref param, IEnumerable<BuildingModel> fieldBuildings, UserModel user)
		{
			foreach (var building in fieldBuildings)
			{
				var row = m_rows.FirstOrDefault(r => r.takenBy == null && r.param.id == param.id && r.hash == building.hash);
				if (row != null)
				{
					return Take(row, building.x, building.y, building.rotation, user);
				}
			}
			return null;
		}

		BuildingModel Take(Row row, int x, int y, bool rotation, UserModel user)
		{
			var model = new BuildingModel(row.param.Value, x, y, rotation, HashGenerator.defaultGenerator.Generate(), user, 0);
			model.completed = row.completed;
			row.takenBy = model.hash;
			return model;
		}

		/// <summary>
		/// The building goes back to the pool: its row is free again. A building that was not taken
		/// from the pool adds a row.
		/// </summary>
		public void Restore(BuildingModel model)
		{
			var row = m_rows.FirstOrDefault(r => r.takenBy == model.hash);
			if (row != null)
			{
				row.takenBy = null;
				return;
			}
			if (!m_rows.Any(r => r.hash == model.hash))
			{
				m_rows.Add(new Row { hash = model.hash, param = model.buildingParam.Reference, completed = model.completed });
			}
		}

		/// <summary>
		/// The hash of the row the building was taken from (the hash itself for a building not taken
		/// from the pool).
		/// </summary>
		public string GetRowHash(string hash)
		{
			var row = m_rows.FirstOrDefault(r => r.takenBy == hash);
			return row != null ? row.hash : hash;
		}
	}
}
