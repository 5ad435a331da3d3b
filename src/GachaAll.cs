using UnityEngine;

namespace President
{
	/// <summary>
	/// The gacha machine of the draw scene, with the parts GachaManager moves.
	/// </summary>
	public class GachaAll : MonoBehaviour
	{
		/// <summary>Ball meshes in TRADE, PARK, PUBLIC, GOLD order.</summary>
		public Mesh[] ballMeshes;
		/// <summary>Ball materials in STANDARD, GOLD order.</summary>
		public Material[] ballMaterials;
		public Transform gachaSphere;
		public Transform leverPivot;
		/// <summary>The ball that comes out, one per ball mesh, in the same order.</summary>
		public GameObject[] resultBallObjects;
		public Animator CameraAnime;
		public Animation OpenAnime;
		public GameObject GetLight;
		public Transform ballSpawnPoint;
		public GameObject ballRoot;
		public GameObject ballSliders;
		public GameObject getLogo;
	}
}
