/*
 * Bundles the inputs of a building promotion: the promotion definition, the main building, the
 * material buildings, a rotation flag and whether the promotion can run. The definition is stored
 * as a reference and reads back as null when it is unset or invalid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models {
	public class PromotionContext {
		private Def<BuildingPromotionDef>.Ref m_promotion;
		public BuildingPromotionDef promotion {
			get { return (this.m_promotion == null || !this.m_promotion.isValid) ? null : this.m_promotion.Value; }
			private set {
				if (value != null) {
					m_promotion = value.Reference;
				}
				else {
					m_promotion = null;
				}
			}
		}
		public BuildingModel mainBuilding { get; private set; }
		public List<BuildingModel> materials { get; private set; }
		public bool rotation { get; private set; }
		public bool executable { get; private set; }

		/// <summary>
		/// Yields the main building first, then the materials. A null materials list yields only
		/// the main building.
		/// </summary>
		public IEnumerable<BuildingModel> GetAllBuildings() {
			yield return this.mainBuilding;
			if (this.materials == null) {
				yield break;
			}
			foreach (var m in this.materials) {
				yield return m;
			}
		}

		/// <summary>
		/// executable defaults to true when omitted.
		/// </summary>
		public PromotionContext (BuildingPromotionDef promotion, BuildingModel mainBuilding, List<BuildingModel> materials, bool rotation, bool executable = true ) {
			this.promotion = promotion;
			this.mainBuilding = mainBuilding;
			this.materials = materials;
			this.rotation = rotation;
			this.executable = executable;
		}
	}

}
