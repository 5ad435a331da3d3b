using UnityEngine;

namespace President.Batchings
{
	/// <summary>
	/// Which batch an instance goes into: instances with the same material and layer are drawn as
	/// one mesh, layers in ascending order.
	/// </summary>
	public struct LayerKey
	{
		public readonly Material material;
		public readonly int layer;

		public LayerKey(Material material, int layer)
		{
			this.material = material;
			this.layer = layer;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is LayerKey)) return false;
			var other = (LayerKey)obj;
			return ReferenceEquals(material, other.material) && layer == other.layer;
		}

		public override int GetHashCode()
		{
			return (material != null ? material.GetHashCode() : 0) * 397 ^ layer;
		}
	}
}
