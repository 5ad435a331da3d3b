/*
 * Exposes two serialized text references, a name text and a number text, through read-only
 * properties for other scripts to fill; it has no behaviour of its own.
 */
using UnityEngine;

public class PvPPodiumPlayerInfo : MonoBehaviour
{
    [SerializeField]
    private TextMeshHelper nameText;

    [SerializeField]
    private tk2dTextMesh peopleNum;

    public TextMeshHelper NameText
    {
        get
        {
            return this.nameText;
        }
    }
    public tk2dTextMesh PeopleNum
    {
        get
        {
            return this.peopleNum;
        }
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
