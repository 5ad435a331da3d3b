/*
 * Root building model whose concrete subclass is picked from the string "type" field, matched
 * against BuildingType values.
 */
using System;
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	[SuperClass(typeof(BuildingType), "type", SuperClassAttribute.Type.STRING)]
	public class BaseBuildingModel : ModelBase
	{
		public BaseBuildingModel() {}

        public BaseBuildingModel(string hash) : base(hash) { }
	}
}
