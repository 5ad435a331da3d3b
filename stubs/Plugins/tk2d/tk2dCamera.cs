// Stand-ins for 2D Toolkit's tk2dCamera, tk2dCameraSettings and tk2dCameraAnchor: a camera sized in native
// resolution pixels, its settings, and an object that anchors to a camera. They keep their values and draw nothing.
using UnityEngine;

public class tk2dCameraSettings {
	public float orthographicSize = 10f;
	// The viewport rectangle, in parts of the screen.
	public Rect rect = new Rect(0, 0, 1, 1);
}

public class tk2dCamera : MonoBehaviour {
	static tk2dCamera s_instance;

	// The resolution the UI is laid out for.
	public int nativeResolutionWidth = 640;
	public int nativeResolutionHeight = 960;
	public bool forceResolutionInEditor;

	[SerializeField] tk2dCameraSettings cameraSettings = new tk2dCameraSettings();

	// The first tk2dCamera that woke up, or any in the scene.
	public static tk2dCamera Instance {
		get {
			if (s_instance == null) s_instance = FindObjectOfType(typeof(tk2dCamera)) as tk2dCamera;
			return s_instance;
		}
	}

	void Awake() {
		if (s_instance == null) s_instance = this;
	}

	public tk2dCameraSettings CameraSettings {
		get { return cameraSettings; }
	}

	// The Unity camera on the same object, which does the rendering.
	public Camera ScreenCamera {
		get { return GetComponent<Camera>(); }
	}

	// The native resolution, centred on the camera.
	public Rect NativeScreenExtents {
		get { return new Rect(-nativeResolutionWidth / 2f, -nativeResolutionHeight / 2f, nativeResolutionWidth, nativeResolutionHeight); }
	}

	// The visible area in world units: the viewport scaled so the native resolution fits inside it.
	public Rect ScreenExtents {
		get {
			float w = Screen.width * cameraSettings.rect.width;
			float h = Screen.height * cameraSettings.rect.height;
			float fit = Mathf.Min(w / nativeResolutionWidth, h / nativeResolutionHeight);
			w /= fit;
			h /= fit;
			return new Rect(-w / 2f, -h / 2f, w, h);
		}
	}
}

public class tk2dCameraAnchor : MonoBehaviour {
	[SerializeField] Camera anchorCamera;

	public Camera AnchorCamera {
		get { return anchorCamera; }
		set { anchorCamera = value; }
	}
}
