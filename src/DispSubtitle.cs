/*
 * Lays out a subtitle band and text over the lower part of parentCamera's view each frame, until
 * Remove is called. DispMessage and EraseMessage show and hide a localized line chosen by number.
 */
using UnityEngine;

public class DispSubtitle : MonoBehaviour {

	[SerializeField] GameObject dispRoot;

	[SerializeField] tk2dSlicedSprite bg;
	[SerializeField] TextMeshHelper text;

	[System.NonSerialized] public Camera parentCamera;

	bool isErase = false;

	public TextMeshHelper Text {
		get { return text; }
	}

	void Update () {

		if (isErase) {
			return;
		}

		// The band spans the full width from viewport y 0 to 0.32, and the text sits at y 0.14;
		// the band is 10 and the text 5 units from the camera along z.
		var worldPos = parentCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.32f, 0f));
		var worldPosB = parentCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.0f, 0f));

		var leftBottom = parentCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
		var rightBottom = parentCamera.ViewportToWorldPoint(new Vector3(1f, 0f, 0f));

		var textTopWorldPos = parentCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.14f, 0f));

		bg.dimensions = new Vector2(Mathf.Abs(rightBottom.x - leftBottom.x), Mathf.Abs(worldPos.y - worldPosB.y));
		bg.transform.position = new Vector3((worldPos.x + worldPosB.x) * 0.5f, worldPosB.y, parentCamera.transform.position.z + 10.0f);

		text.transform.position = new Vector3(
			textTopWorldPos.x,
			textTopWorldPos.y,
			parentCamera.transform.position.z + 5.0f
		);
	}

	void DispMessage(string id_str) {

		int id;
		// Non-numeric ids are ignored; id 1 gives OPENING_ST_1 and id 3 gives OPENING_ST_1 + 2.
		if (!int.TryParse(id_str, out id))
			return;

		text.gameObject.SetActive(true);
		text.SetText(GameString.GetString((Message.Common_msg)(Message.Common_msg.OPENING_ST_1 + (id - 1))), string.Empty);
	}

	void EraseMessage() {
		text.gameObject.SetActive(false);
	}

	void Remove() {
		// Stops Update's layout, then slides dispRoot down 20 units over half a second.
		isErase = true;
		iTween.MoveTo(this.dispRoot, iTween.Hash(
				"y", dispRoot.transform.position.y - 20.0f,
				"time", 0.5f,
				"easetype", iTween.EaseType.easeInQuad
			)
		);

	}
}
