/*
 * Serialized lists of a building's drawable parts. Each entry pairs a material, a transform and a
 * VirtualMesh, and skinned entries add bone transforms.
 */
namespace President.Assets
{
    using System;
    using UnityEngine;

    public class BuildingPrefab : MonoBehaviour
    {
        [Serializable]
        public class ModelEntry
        {
            public Material material;
            public Transform transform;
            public VirtualMesh mesh;
        }

        [Serializable]
        public class SkinnedModelEntry : ModelEntry
        {
            public Transform[] bones;
        }

        public ModelEntry[] models;
        public SkinnedModelEntry[] skinnedModels;

    }
}
