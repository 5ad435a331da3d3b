using System.Collections;
using President.Grid;
using President.Models;
using President.Models.Defs;
using UnityEngine;

/// <summary>
/// The cut-in shown when a specialist's skill goes off: the specialist's bust-up and name beside
/// the building that invokes the skill. The building shown is the temporary copy the caller made
/// for it, which goes with the cut-in. IsComplete once the cut-in's animation has played.
/// </summary>
public class SpecialistCutIn : MonoBehaviour {
    [SerializeField]
    Renderer m_bustup;
    [SerializeField]
    tk2dTextMesh m_staffName;
    [SerializeField]
    tk2dTextMesh m_buildingName;
    [SerializeField]
    Transform m_buildingAnchor;

    public bool IsComplete { get; private set; }

    public void Setup(BuildingModel invokeBuilding, StaffDef staff, Building temporaryBuilding, Texture2D bustup) {
        m_bustup.material.mainTexture = bustup;
        m_staffName.text = staff.name;
        m_buildingName.text = invokeBuilding.def.name;

        temporaryBuilding.transform.parent = m_buildingAnchor;
        temporaryBuilding.transform.localPosition = Vector3.zero;
        temporaryBuilding.transform.localRotation = Quaternion.identity;
        temporaryBuilding.transform.localScale = Vector3.one;

        StartCoroutine(Play());
    }

    IEnumerator Play() {
        var animation = GetComponent<Animation>();
        if (animation != null) {
            animation.Play();
            while (animation.isPlaying) {
                yield return null;
            }
        }
        IsComplete = true;
    }
}
